/*
 * Holds four string fields of a personal account, each exposed through a property whose setter
 * stores the new value and then calls RaisePropertyChanged with that property's name.
 */
using GalaSoft.MvvmLight;

namespace CyveVel
{
    public class PersonalAccountEntity : BaseEntity
    {
        private string _accountid;
        private string _accountPerName;
        private string _balance;
        private string _status;

        public string accountid
        {
            get { return this._accountid; }
            set
            {
                this._accountid = value;
                // The name passed must match the property name exactly, or listeners watching
                // "accountid" get no notice; it is raised on every set, even for an unchanged
                // value.
                RaisePropertyChanged("accountid");
            }
        }
        public string accountPerName
        {
            get { return this._accountPerName; }
            set
            {
                this._accountPerName = value;
                RaisePropertyChanged("accountPerName");
            }
        }
        public string balance
        {
            // Balance is kept as text with no parsing or check, so any string, null included, is
            // stored as given.
            get { return this._balance; }
            set
            {
                this._balance = value;
                RaisePropertyChanged("balance");
            }
        }
        public string status
        {
            get { return this._status; }
            set
            {
                this._status = value;
                RaisePropertyChanged("status");
            }
        }
    }
}
