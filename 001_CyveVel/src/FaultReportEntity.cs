/*
 * Summarises a fault report in five string properties, all null by default, each setter storing
 * its value before calling RaisePropertyChanged with the property's name.
 */
namespace CyveVel
{
	public class FaultReportEntity : BaseEntity
	{
		private string _FAULT_ID = null;
		public string FAULT_ID { get { return _FAULT_ID; } set { _FAULT_ID = value; RaisePropertyChanged("FAULT_ID"); } }

		private string _FAULT_NUMBER = null;
		public string FAULT_NUMBER { get { return _FAULT_NUMBER; } set { _FAULT_NUMBER = value; RaisePropertyChanged("FAULT_NUMBER"); } }

		private string _DATE = null;
		public string DATE { get { return _DATE; } set { _DATE = value; RaisePropertyChanged("DATE"); } }

		private string _DESCRIPTION = null;
		public string DESCRIPTION { get { return _DESCRIPTION; } set { _DESCRIPTION = value; RaisePropertyChanged("DESCRIPTION"); } }

		/// <summary>
		/// DESCRIPTION_ARABIC is independent of DESCRIPTION, and neither setter copies into or
		/// checks the other.
		/// </summary>
		private string _DESCRIPTION_ARABIC = null;
		public string DESCRIPTION_ARABIC { get { return _DESCRIPTION_ARABIC; } set { _DESCRIPTION_ARABIC = value; RaisePropertyChanged("DESCRIPTION_ARABIC"); } }
	}
}
