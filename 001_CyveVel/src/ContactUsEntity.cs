/*
 * Holds one office's contact details as bindable text. Office name, timings and address each come
 * as an English and an Arabic pair, while the phone number and map link are single values shared
 * by both languages. Each setter stores the value, then calls RaisePropertyChanged, reached
 * through BaseEntity, with the property's own name as a literal string.
 */
using GalaSoft.MvvmLight;

namespace CyveVel
{
    public class ContactUsEntity : BaseEntity
    {
        private string _OfficeNameEn;
        private string _OfficeNameAr;
        private string _TimingsEn;
        private string _TimingsAr;
        private string _AddressEn;
        private string _AddressAr;
        private string _PhoneNo;
        private string _MapUrl;

        /// <summary>
        /// No equality check guards these setters, so assigning the same string again still raises
        /// a change notification. Renaming a property also means changing its quoted name to match.
        /// </summary>
        public string OfficeNameEn { get { return _OfficeNameEn; } set { _OfficeNameEn = value; RaisePropertyChanged("OfficeNameEn"); } }
        public string OfficeNameAr { get { return _OfficeNameAr; } set { _OfficeNameAr = value; RaisePropertyChanged("OfficeNameAr"); } }
        public string TimingsEn { get { return _TimingsEn; } set { _TimingsEn = value; RaisePropertyChanged("TimingsEn"); } }
        public string TimingsAr { get { return _TimingsAr; } set { _TimingsAr = value; RaisePropertyChanged("TimingsAr"); } }
        public string AddressEn { get { return _AddressEn; } set { _AddressEn = value; RaisePropertyChanged("AddressEn"); } }
        public string AddressAr { get { return _AddressAr; } set { _AddressAr = value; RaisePropertyChanged("AddressAr"); } }
        public string PhoneNo { get { return _PhoneNo; } set { _PhoneNo = value; RaisePropertyChanged("PhoneNo"); } }
        public string MapUrl { get { return _MapUrl; } set { _MapUrl = value; RaisePropertyChanged("MapUrl"); } }
    }
}
