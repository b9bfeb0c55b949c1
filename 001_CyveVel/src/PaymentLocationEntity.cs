/*
 * Bindable entry with two groups of fields. The location group holds a parent outlet id, location
 * id, English and Arabic names, and a count. The subcategory group holds an id, English and Arabic
 * names, and a count. Property names are lowercase, and each setter raises a change under that
 * exact lowercase literal, so a binding or lookup by name must use the same casing.
 */
using GalaSoft.MvvmLight;

namespace CyveVel
{
    public class PaymentLocationEntity : BaseEntity
    {
        private string _outletparentid;
        private string _locationid;
        private string _locationname;
        private string _locationname_arabic;
        private string _locationcount;
        private string _id;
        private string _subcategoryname;
        private string _subcategoryname_arabic;
        private string _subcategorycount;
        public string outletparentid { get { return _outletparentid; } set { _outletparentid = value; RaisePropertyChanged("outletparentid"); } }
        public string locationid { get { return _locationid; } set { _locationid = value; RaisePropertyChanged("locationid"); } }

        public string locationname { get { return _locationname; } set { _locationname = value; RaisePropertyChanged("locationname"); } }
        public string locationname_arabic { get { return _locationname_arabic; } set { _locationname_arabic = value; RaisePropertyChanged("locationname_arabic"); } }


        /// <summary>
        /// The count is held as a string and nothing here converts it. "0", an empty string and
        /// null all pass through unchanged to whatever displays or parses it.
        /// </summary>
        public string locationcount { get { return _locationcount; } set { _locationcount = value; RaisePropertyChanged("locationcount"); } }
        public string id { get { return _id; } set { _id = value; RaisePropertyChanged("id"); } }
        public string subcategoryname { get { return _subcategoryname; } set { _subcategoryname = value; RaisePropertyChanged("subcategoryname"); } }
        public string subcategoryname_arabic { get { return _subcategoryname_arabic; } set { _subcategoryname_arabic = value; RaisePropertyChanged("subcategoryname_arabic"); } }

        public string subcategorycount { get { return _subcategorycount; } set { _subcategorycount = value; RaisePropertyChanged("subcategorycount"); } }
    }
}
