/*
 * Holds login state and credentials as properties, with Status starting false and the strings
 * starting null. Each setter assigns first and then passes its name to RaisePropertyChanged.
 */
namespace CyveVel
{
	public class LoginEntity: BaseEntity
	{
		/// <summary>
		/// Status is a plain bool, so it has no unset state distinct from false.
		/// </summary>
		private bool _Status = false;
		public bool Status { get { return _Status; } set { _Status = value; RaisePropertyChanged("Status"); } }

		private string _UserName = null;
		public string UserName { get { return _UserName; } set { _UserName = value; RaisePropertyChanged("UserName"); } }

		private string _Password = null;
		public string Password { get { return _Password; } set { _Password = value; RaisePropertyChanged("Password"); } }

		private string _PersonId = null;
		public string PersonId { get { return _PersonId; } set { _PersonId = value; RaisePropertyChanged("PersonId"); } }

		private string _IMEI = null;
		public string IMEI { get { return _IMEI; } set { _IMEI = value; RaisePropertyChanged("IMEI"); } }
	}
}
