/*
 * Profile of a person: English and Arabic names, email, mobile and landline numbers, and a
 * PersonID. The address is kept both as four numbered lines and as a single Address string, with
 * State and PoBox alongside.
 */
namespace CyveVel
{
    public class PersonDetailsEntity : BaseEntity
    {
        private string _EnName;
        private string _ArName;
        private string _Email;
        private string _Mobile;
        private string _Address1;
        private string _Address2;
        private string _Address3;
        private string _Address4;
        private string _State;
        private string _Address;
        private string _PoBox;
        private string _Landline;
        private string _PersonID;
        public string EnName { get { return _EnName; } set { _EnName = value; RaisePropertyChanged("EnName"); } }
        public string ArName { get { return _ArName; } set { _ArName = value; RaisePropertyChanged("ArName"); } }
        public string Email { get { return _Email; } set { _Email = value; RaisePropertyChanged("Email"); } }
        public string Mobile { get { return _Mobile; } set { _Mobile = value; RaisePropertyChanged("Mobile"); } }

        /// <summary>
        /// The four numbered address lines and Address are independent fields. Setting one neither
        /// fills nor clears the others, so a caller that wants them to agree must set each one
        /// itself.
        /// </summary>
        public string Address1 { get { return _Address1; } set { _Address1 = value; RaisePropertyChanged("Address1"); } }
        public string Address2 { get { return _Address2; } set { _Address2 = value; RaisePropertyChanged("Address2"); } }
        public string Address3 { get { return _Address3; } set { _Address3 = value; RaisePropertyChanged("Address3"); } }
        public string Address4 { get { return _Address4; } set { _Address4 = value; RaisePropertyChanged("Address4"); } }
        public string State { get { return _State; } set { _State = value; RaisePropertyChanged("State"); } }
        public string Address { get { return _Address; } set { _Address = value; RaisePropertyChanged("Address"); } }
        public string PoBox { get { return _PoBox; } set { _PoBox = value; RaisePropertyChanged("PoBox"); } }
        public string Landline { get { return _Landline; } set { _Landline = value; RaisePropertyChanged("Landline"); } }
        /// <summary>
        /// As with every property here, the setter assigns first and then calls
        /// RaisePropertyChanged with the quoted name. A listener reacting to the change therefore
        /// already sees the new value.
        /// </summary>
        public string PersonID { get { return _PersonID; } set { _PersonID = value; RaisePropertyChanged("PersonID"); } }
    }
}
