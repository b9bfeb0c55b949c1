/*
 * Holds one complaint type as three string properties: an id, ComplaintType and ComplaintTypeAR.
 * Each setter stores its value and then raises the inherited change notification under the
 * property's name.
 */
namespace CyveVel
{
    public class ComplaintTypeEntity : BaseEntity
    {
        private string _ComplaintTypeId;

        private string _ComplaintType;

        private string _ComplaintTypeAR;                         

        public string ComplaintTypeId
        {
            get
            {
                return _ComplaintTypeId;
            }
            set
            {
                _ComplaintTypeId = value;
                RaisePropertyChanged("ComplaintTypeId");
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
        public string ComplaintTypeAR
        {
            get
            {
                return _ComplaintTypeAR;
            }
            set
            {
                // As in every setter here, the field is set before RaisePropertyChanged, and there
                // is no check for null or for an unchanged value.
                _ComplaintTypeAR = value;
                RaisePropertyChanged("ComplaintTypeAR");
            }
        }      

        
    }
}
