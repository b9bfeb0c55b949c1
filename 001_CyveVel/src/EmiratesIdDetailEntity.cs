/*
 * Carries one record as eight string properties, PER_ID through ACCT_ID. Every setter writes its
 * backing field first and then calls the inherited RaisePropertyChanged with the property's name
 * as a literal, so a reader of the property at that point sees the new value. Setters do not
 * compare with the old value, so assigning the same string again still raises the notification.
 */
namespace CyveVel
{
    public class EmiratesIdDetailEntity : BaseEntity
    {
        private string _PER_ID;
        public string PER_ID
        {
            get { return _PER_ID; }
            set { _PER_ID = value; RaisePropertyChanged("PER_ID"); }
        }

        private string _ENTITY_NAME;
        public string ENTITY_NAME
        {
            get { return _ENTITY_NAME; }
            set { _ENTITY_NAME = value; RaisePropertyChanged("ENTITY_NAME"); }
        }

        private string _ADDRESS1;
        public string ADDRESS1
        {
            get { return _ADDRESS1; }
            set { _ADDRESS1 = value; RaisePropertyChanged("ADDRESS1"); }
        }

        private string _PHONE;
        public string PHONE
        {
            get { return _PHONE; }
            set { _PHONE = value; RaisePropertyChanged("PHONE"); }
        }

        private string _EMAILID;
        public string EMAILID
        {
            get { return _EMAILID; }
            set { _EMAILID = value; RaisePropertyChanged("EMAILID"); }
        }

        private string _IDTYPE;
        public string IDTYPE
        {
            get { return _IDTYPE; }
            set { _IDTYPE = value; RaisePropertyChanged("IDTYPE"); }
        }

        /// <summary>
        /// Any string is accepted here, and no fixed set of flag values is checked.
        /// </summary>
        private string _NAME_TYPE_FLG;
        public string NAME_TYPE_FLG
        {
            get { return _NAME_TYPE_FLG; }
            set { _NAME_TYPE_FLG = value; RaisePropertyChanged("NAME_TYPE_FLG"); }
        }

        private string _ACCT_ID;
        public string ACCT_ID
        {
            get { return _ACCT_ID; }
            set { _ACCT_ID = value; RaisePropertyChanged("ACCT_ID"); }
        }

    }
}
