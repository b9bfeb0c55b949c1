/*
 * Describes one identity type as a value plus its Arabic and English display labels. Setting any
 * of the three raises a change notification carrying that property's name.
 */
namespace CyveVel
{
    public class IdentityTypeEntity : BaseEntity
    {
        private string _IdDisplayNameAr;
        private string _IdDisplayNameEn;
        private string _IdValue;
        public string IdDisplayNameAr { get { return _IdDisplayNameAr; } set { _IdDisplayNameAr = value; RaisePropertyChanged("IdDisplayNameAr"); } }
        public string IdDisplayNameEn { get { return _IdDisplayNameEn; } set { _IdDisplayNameEn = value; RaisePropertyChanged("IdDisplayNameEn"); } }
        public string IdValue { get { return _IdValue; } set { _IdValue = value; RaisePropertyChanged("IdValue"); } }
    }
}
