/*
 * Describes one notification as six string properties, NotificationText through STATUS. Each
 * setter stores the value and then passes the property's own name to the inherited
 * RaisePropertyChanged, whether or not the value changed.
 */
namespace CyveVel
{
    public class NotificationEntity : BaseEntity
    {
        private string _NotificationText;
        public string NotificationText
        {
            get { return _NotificationText; }
            set { _NotificationText = value; RaisePropertyChanged("NotificationText"); }
        }
 
        /// <summary>
        /// The date is kept as a string, so no parsing or format check happens on assignment.
        /// </summary>
        private string _CreatedDate;
        public string CreatedDate
        {
            get { return _CreatedDate; }
            set { _CreatedDate = value; RaisePropertyChanged("CreatedDate"); }
        }

        private string _NotificationTypeName;
        public string NotificationTypeName
        {
            get { return _NotificationTypeName; }
            set { _NotificationTypeName = value; RaisePropertyChanged("NotificationTypeName"); }
        }

        private string _NotificationTypeId;
        public string NotificationTypeId
        {
            get { return _NotificationTypeId; }
            set { _NotificationTypeId = value; RaisePropertyChanged("NotificationTypeId"); }
        }

        private string _Language;
        public string Language
        {
            get { return _Language; }
            set { _Language = value; RaisePropertyChanged("Language"); }
        }

        /// <summary>
        /// The name literal must stay equal to the property name when renaming, since the compiler
        /// does not check the string.
        /// </summary>
        private string _STATUS;
        public string STATUS
        {
            get { return _STATUS; }
            set { _STATUS = value; RaisePropertyChanged("STATUS"); }
        }
    }
}
