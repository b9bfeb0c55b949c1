/*
 * Holds one complaint record as a set of string properties, each backed by a private field. Every
 * setter stores the value and then calls the inherited RaisePropertyChanged with the property's
 * own name, so anything observing the entity learns which single field changed. No setter
 * validates or converts its input, so null, empty or any other text is kept exactly as given.
 */
namespace CyveVel
{
    public class ComplaintDetailsEntity : BaseEntity
    {
        /// <summary>
        /// Each field is read and written only through its matching property, and assigning a field
        /// directly would skip the change notification.
        /// </summary>
        private string _ComplaintID;
        private string _ConsumerName;
        private string _Phone;
        private string _Email;        
        private string _Subject;
        private string _DetailOld;
        private string _AllSendersAndReceivers;
        private string _ComplaintType;
        private string _ComplaintTypeName;
        private string _Status;
        private string _ReferenceNo;
        /// <summary>
        /// The field is written before the notification is raised, so a handler that reads
        /// ComplaintID back sees the new value; swapping the two lines would hand it the old one.
        /// </summary>
        public string ComplaintID
        {
            get
            {
                return _ComplaintID;
            }
            set
            {
                _ComplaintID = value;
                // The name is passed as a plain string rather than derived, so it must be kept
                // identical to the property name if the property is renamed.
                RaisePropertyChanged("ComplaintID");
            }
        }
        public string ConsumerName
        {
            get
            {
                return _ConsumerName;
            }
            set
            {
                _ConsumerName = value;
                RaisePropertyChanged("ConsumerName");
            }
        }
        public string Phone
        {
            get
            {
                return _Phone;
            }
            set
            {
                _Phone = value;
                RaisePropertyChanged("Phone");
            }
        }
        public string Email
        {
            get
            {
                return _Email;
            }
            set
            {
                _Email = value;
                RaisePropertyChanged("Email");
            }
        }
        public string Subject
        {
            get
            {
                return _Subject;
            }
            set
            {
                _Subject = value;
                RaisePropertyChanged("Subject");
            }
        }
        public string DetailOld
        {
            get
            {
                return _DetailOld;
            }
            set
            {
                _DetailOld = value;
                RaisePropertyChanged("DetailOld");
            }
        }

        public string AllSendersAndReceivers
        {
            get
            {
                return _AllSendersAndReceivers;
            }
            set
            {
                _AllSendersAndReceivers = value;
                RaisePropertyChanged("AllSendersAndReceivers");
            }
        }
        public string ComplaintType
        {
            get
            {
                return _ComplaintType;
            }
            set
            {
                _ComplaintType = value;
                RaisePropertyChanged("ComplaintType");
            }
        }
        public string ComplaintTypeName
        {
            get
            {
                return _ComplaintTypeName;
            }
            set
            {
                _ComplaintTypeName = value;
                RaisePropertyChanged("ComplaintTypeName");
            }
        }
        public string Status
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
        /// Assigning the same value again still raises a notification, since no setter compares the
        /// old and new values.
        /// </summary>
        public string ReferenceNo
        {
            get
            {
                return _ReferenceNo;
            }
            set
            {
                _ReferenceNo = value;
                RaisePropertyChanged("ReferenceNo");
            }
        }
    }
}
