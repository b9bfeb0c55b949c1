/*
 * Holds one payment outlet's details as plain string properties for data binding. Every setter
 * stores the new value in its backing field and then calls RaisePropertyChanged with the
 * property's own name, so bound views can refresh. Two groups of properties describe similar data:
 * the upper-case group and the Fld_/Tel group, each with its own address and coordinate
 * properties. No property parses, validates or converts anything, and setters notify even when the
 * new value equals the old one.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Views;
using GalaSoft.MvvmLight.Command;
using CyveVel.Helpers;
using CyveVel.Services;
using Xamarin.Forms.GoogleMaps;
using Map = Xamarin.Forms.GoogleMaps.Map;
using Plugin.Geolocator;

namespace CyveVel
{
    /// <summary>
    /// No constructor assigns defaults, so every property starts as null until something sets it.
    /// </summary>
    public class PaymentOutletMapViewEntity : BaseEntity
    {
        private string _PAY_OUTLETS_ID;
        public string PAY_OUTLETS_ID
        {
            get
            {
                return this._PAY_OUTLETS_ID;
            }
            set
            {
                this._PAY_OUTLETS_ID = value;
                // The string passed here must match the property name exactly; if the property is
                // renamed and the literal is not, bindings to the new name stop receiving updates.
                this.RaisePropertyChanged("PAY_OUTLETS_ID");
            }
        }

        private string _CATEGORY_ID;
        public string CATEGORY_ID
        {
            get
            {
                return this._CATEGORY_ID;
            }
            set
            {
                this._CATEGORY_ID = value;
                this.RaisePropertyChanged("CATEGORY_ID");
            }
        }

        private string _OUTLET_NAME;
        public string OUTLET_NAME
        {
            get
            {
                return this._OUTLET_NAME;
            }
            set
            {
                this._OUTLET_NAME = value;
                this.RaisePropertyChanged("OUTLET_NAME");
            }
        }

        private string _OUTLET_NAME_ARABIC;
        public string OUTLET_NAME_ARABIC
        {
            get
            {
                return this._OUTLET_NAME_ARABIC;
            }
            set
            {
                this._OUTLET_NAME_ARABIC = value;
                this.RaisePropertyChanged("OUTLET_NAME_ARABIC");
            }
        }

        private string _ADDRESS;
        public string ADDRESS
        {
            get
            {
                return this._ADDRESS;
            }
            set
            {
                this._ADDRESS = value;
                this.RaisePropertyChanged("ADDRESS");
            }
        }

        private string _ADDRESS_ARABIC;
        public string ADDRESS_ARABIC
        {
            get
            {
                return this._ADDRESS_ARABIC;
            }
            set
            {
                this._ADDRESS_ARABIC = value;
                this.RaisePropertyChanged("ADDRESS_ARABIC");
            }
        }

        private string _PHONE;
        public string PHONE
        {
            get
            {
                return this._PHONE;
            }
            set
            {
                this._PHONE = value;
                this.RaisePropertyChanged("PHONE");
            }
        }

        /// <summary>
        /// Coordinates are kept as text, so any map or distance code must parse them itself and
        /// cope with null, empty or malformed values; for example, "25.2" parses as a number but ""
        /// does not.
        /// </summary>
        private string _LATITUDE;
        public string LATITUDE
        {
            get
            {
                return this._LATITUDE;
            }
            set
            {
                this._LATITUDE = value;
                this.RaisePropertyChanged("LATITUDE");
            }
        }

        private string _LONGITUDE;
        public string LONGITUDE
        {
            get
            {
                return this._LONGITUDE;
            }
            set
            {
                this._LONGITUDE = value;
                this.RaisePropertyChanged("LONGITUDE");
            }
        }

        /// <summary>
        /// Distance is stored as ready-made text; nothing here computes it from the coordinates, so
        /// the code that sets it decides the units and format.
        /// </summary>
        private string _Distance;
        public string Distance
        {
            get
            {
                return this._Distance;
            }
            set
            {
                this._Distance = value;
                this.RaisePropertyChanged("Distance");
            }
        }

        /// <summary>
        /// This uses the same setter pattern written on one line, and the notification name again
        /// has to match the property name.
        /// </summary>
        private string _Fld_Address;
        public string Fld_Address { get { return this._Fld_Address; } set { this._Fld_Address = value; RaisePropertyChanged("Fld_Address"); } }

        private string _Fld_AddressInArabic;
        public string Fld_AddressInArabic { get { return this._Fld_AddressInArabic; } set { this._Fld_AddressInArabic = value; RaisePropertyChanged("Fld_AddressInArabic"); } }


        private string _Tel;
        public string Tel { get { return this._Tel; } set { this._Tel = value; RaisePropertyChanged("Tel"); } }

        /// <summary>
        /// The Fld_ coordinates are separate from LATITUDE and LONGITUDE, so setting one pair does
        /// not update the other, and readers must know which pair was filled.
        /// </summary>
        private string _Fld_Longitude;
        public string Fld_Longitude { get { return this._Fld_Longitude; } set { this._Fld_Longitude = value; RaisePropertyChanged("Fld_Longitude"); } }

        private string _Fld_Latitude;
        public string Fld_Latitude { get { return this._Fld_Latitude; } set { this._Fld_Latitude = value; RaisePropertyChanged("Fld_Latitude"); } }





    }
}
