/*
 * Bindable row for one account in a bill list. It holds the account id, balance, name, an error
 * text, entity name, premises details and an Isdelete flag.
 */
namespace CyveVel
{
    public class PayBillEntity : BaseEntity
    {
        private string _AccountID;
        private string _Balance;
        private string _Error;
        private string _Name;
        private bool _Isdelete;

        private string _ENTITY_NAME;
        private string _PREM_DETAILS;


        public string AccountID { get { return _AccountID; } set { _AccountID = value; RaisePropertyChanged("AccountID"); } }
        /// <summary>
        /// Balance is stored exactly as assigned, as text, with no numeric conversion or
        /// validation.
        /// </summary>
        public string Balance { get { return _Balance; } set { _Balance = value; RaisePropertyChanged("Balance"); } }
        public string Error { get { return _Error; } set { _Error = value; RaisePropertyChanged("Error"); } }
        public string Name { get { return _Name; } set { _Name = value; RaisePropertyChanged("Name"); } }
        /// <summary>
        /// Isdelete is the only non-string member. Like the others, its setter notifies even when
        /// set to the value it already holds.
        /// </summary>
        public bool Isdelete { get { return _Isdelete; } set { _Isdelete = value; RaisePropertyChanged("Isdelete"); } }

        public string ENTITY_NAME { get { return _ENTITY_NAME; } set { _ENTITY_NAME = value; RaisePropertyChanged("ENTITY_NAME"); } }

        public string PREM_DETAILS { get { return _PREM_DETAILS; } set { _PREM_DETAILS = value; RaisePropertyChanged("PREM_DETAILS"); } }
    }
}
