/*
 * Holds the identifiers, a status flag and three error texts of one gas connection record; each
 * setter stores the new value and then calls RaisePropertyChanged, inherited from BaseEntity, with
 * the property's own name, even when the value is unchanged.
 */
namespace CyveVel
{
    public class GasConnectionEntity : BaseEntity
    {
        private string _toDoCaseId;
        public string toDoCaseId
        {
            get
            {
                return _toDoCaseId;
            }
            set
            {
                _toDoCaseId = value;
                // The string passed must equal the property name exactly, including its lowercase
                // first letter, so renaming the property also needs this literal changed.
                RaisePropertyChanged("toDoCaseId");
            }
        }
        private string _RequestId;
        public string RequestId
        {
            get
            {
                return _RequestId;
            }
            set
            {
                _RequestId = value;
                RaisePropertyChanged("RequestId");
            }
        }
        /// <summary>
        /// Defaults to false until a value is assigned.
        /// </summary>
        private bool _Status;
        public bool Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
                RaisePropertyChanged("Status");
            }
        }
        /// <summary>
        /// The three error texts are separate fields; setting one leaves the other two as they
        /// were.
        /// </summary>
        private string _ErrorEn;
        public string ErrorEn
        {
            get
            {
                return _ErrorEn;
            }
            set
            {
                _ErrorEn = value;
                RaisePropertyChanged("ErrorEn");
            }
        }
        private string _Error;
        public string Error
        {
            get
            {
                return _Error;
            }
            set
            {
                _Error = value;
                RaisePropertyChanged("Error");
            }
        }
        private string _ErrorAr;
        public string ErrorAr
        {
            get
            {
                return _ErrorAr;
            }
            set
            {
                _ErrorAr = value;
                RaisePropertyChanged("ErrorAr");
            }
        }

       
    }
}
