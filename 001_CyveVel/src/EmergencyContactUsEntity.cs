/*
 * Holds three emergency numbers, for electricity, water and gas, for one location named in English
 * and Arabic. The numbers are stored as text, so leading zeros or symbols stay as given. Every
 * setter notifies under its property name, even when the value has not changed.
 */
using GalaSoft.MvvmLight;

namespace CyveVel
{
    public class EmergencyContactUsEntity : BaseEntity
    {
        private string _LocationEn;
        private string _LocationAr;
        private string _ElecNo;
        private string _WaterNo;
        private string _GasNo;

        public string LocationEn { get { return _LocationEn; } set { _LocationEn = value; RaisePropertyChanged("LocationEn"); } }
        public string LocationAr { get { return _LocationAr; } set { _LocationAr = value; RaisePropertyChanged("LocationAr"); } }
        public string ElecNo { get { return _ElecNo; } set { _ElecNo = value; RaisePropertyChanged("ElecNo"); } }
        public string WaterNo { get { return _WaterNo; } set { _WaterNo = value; RaisePropertyChanged("WaterNo"); } }
        public string GasNo { get { return _GasNo; } set { _GasNo = value; RaisePropertyChanged("GasNo"); } }
    }
}
