/*
 * Bindable location record with an identifier, city code, area identifier, English and Arabic
 * names, and a latitude, all kept as strings.
 */
namespace CyveVel
{
    public class LocationEntity:BaseEntity
    {
        private string _LOCATION_ID;
        private string _CITY_CODE;
        private string _NAME;
        private string _NAME_ARABIC;
        private string _LATITUDE;
        private string _AREA_ID;
        public string LOCATION_ID { get { return _LOCATION_ID; } set { _LOCATION_ID = value; RaisePropertyChanged("LOCATION_ID"); } }
        public string CITY_CODE { get { return _CITY_CODE; } set { _CITY_CODE = value; RaisePropertyChanged("CITY_CODE"); } }
        public string NAME { get { return _NAME; } set { _NAME = value; RaisePropertyChanged("NAME"); } }
        public string NAME_ARABIC { get { return _NAME_ARABIC; } set { _NAME_ARABIC = value; RaisePropertyChanged("NAME_ARABIC"); } }
        /// <summary>
        /// LATITUDE is plain text, with no parsing or range check here. Null, empty or non-numeric
        /// strings are all accepted, so any numeric conversion falls to the code that reads it.
        /// </summary>
        public string LATITUDE { get { return _LATITUDE; } set { _LATITUDE = value; RaisePropertyChanged("LATITUDE"); } }
        public string AREA_ID { get { return _AREA_ID; } set { _AREA_ID = value; RaisePropertyChanged("AREA_ID"); } }
    }
}
