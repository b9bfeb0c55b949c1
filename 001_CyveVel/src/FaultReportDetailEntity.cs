/*
 * Describes one fault report in detail through eleven string properties, all null until set. Each
 * setter writes its field and then calls BaseEntity's RaisePropertyChanged with the property name
 * as a string literal. Assigning the same value again still makes that call, since no comparison
 * is made.
 */
namespace CyveVel
{
	public class FaultReportDetailEntity : BaseEntity
	{
		private string _FAULT_ID = null;
		public string FAULT_ID { get { return _FAULT_ID; } set { _FAULT_ID = value; RaisePropertyChanged("FAULT_ID"); } }

		private string _NAME = null;
		public string NAME { get { return _NAME; } set { _NAME = value; RaisePropertyChanged("NAME"); } }

		private string _EMAIL = null;
		public string EMAIL { get { return _EMAIL; } set { _EMAIL = value; RaisePropertyChanged("EMAIL"); } }

		private string _CONSUMER_NUMBER = null;
		public string CONSUMER_NUMBER { get { return _CONSUMER_NUMBER; } set { _CONSUMER_NUMBER = value; RaisePropertyChanged("CONSUMER_NUMBER"); } }

		private string _COMPLAINT_DESCRIPTION = null;
		public string COMPLAINT_DESCRIPTION { get { return _COMPLAINT_DESCRIPTION; } set { _COMPLAINT_DESCRIPTION = value; RaisePropertyChanged("COMPLAINT_DESCRIPTION"); } }

		/// <summary>
		/// DATE is stored as received text, not as a DateTime, so no parsing or format check
		/// happens on assignment.
		/// </summary>
		private string _DATE = null;
		public string DATE { get { return _DATE; } set { _DATE = value; RaisePropertyChanged("DATE"); } }

		private string _PHONE = null;
		public string PHONE { get { return _PHONE; } set { _PHONE = value; RaisePropertyChanged("PHONE"); } }

		/// <summary>
		/// DESCRIPTION is a separate field from COMPLAINT_DESCRIPTION, and setting one leaves the
		/// other unchanged.
		/// </summary>
		private string _DESCRIPTION = null;
		public string DESCRIPTION { get { return _DESCRIPTION; } set { _DESCRIPTION = value; RaisePropertyChanged("DESCRIPTION"); } }

		private string _DEPARTMENT_NAME = null;
		public string DEPARTMENT_NAME { get { return _DEPARTMENT_NAME; } set { _DEPARTMENT_NAME = value; RaisePropertyChanged("DEPARTMENT_NAME"); } }

		private string _FAULT_LOCATION_DESC = null;
		public string FAULT_LOCATION_DESC { get { return _FAULT_LOCATION_DESC; } set { _FAULT_LOCATION_DESC = value; RaisePropertyChanged("FAULT_LOCATION_DESC"); } }

		private string _FAULT_AREA_DESC = null;
		public string FAULT_AREA_DESC { get { return _FAULT_AREA_DESC; } set { _FAULT_AREA_DESC = value; RaisePropertyChanged("FAULT_AREA_DESC"); } }
	}
}
