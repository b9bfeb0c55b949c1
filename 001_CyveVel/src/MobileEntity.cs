/*
 * Holds a boolean Status, an updateEmidTableID string and the paired ErrorEn and ErrorAr message
 * strings, with each setter notifying through the inherited RaisePropertyChanged.
 */
namespace CyveVel
{
    public class MobileEntity : BaseEntity
    {
        private bool _Status;
        public bool Status
        {
            get { return _Status; }
            set
            {
                // Only a real change raises the event. On a new object Status is false, so setting
                // false raises nothing, while setting true twice raises once.
                if (_Status != value)
                {
                    _Status = value;
                    RaisePropertyChanged("Status");
                }
            }
        }

        private string _updateEmidTableID;
        public string updateEmidTableID
        {
            get { return _updateEmidTableID; }
            set { _updateEmidTableID = value; RaisePropertyChanged("updateEmidTableID"); }
        }

        private string _ErrorEn;
        public string ErrorEn
        {
            get { return _ErrorEn; }
            set { _ErrorEn = value; RaisePropertyChanged("ErrorEn"); }
        }

        private string _ErrorAr;
        public string ErrorAr
        {
            get { return _ErrorAr; }
            set { _ErrorAr = value; RaisePropertyChanged("ErrorAr"); }
        }
    }
}
