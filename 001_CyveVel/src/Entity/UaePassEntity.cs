/*
 * Holds a user's identity details (English and Arabic full names, email, mobile and idn) as a
 * BaseEntity. Every setter stores the new value and then calls RaisePropertyChanged with that
 * property's name.
 */
namespace CyveVel.Entity
{
    public class UaePassEntity: BaseEntity
    {
        #region "Private Variables"
        private string _fullnameEN;
        private string _fullnameAR;
        private string _email;
        private string _mobile;
        private string _idn;
        #endregion
        #region"Public Variables"
        /// <summary>
        /// Each setter raises the notification even when the value is unchanged. The literal passed
        /// must match the property name, so renaming a property means changing its string too.
        /// </summary>
        public string fullnameEN
        {
            get
            {
                return _fullnameEN;
            }
            set
            {
                this._fullnameEN = value;
                RaisePropertyChanged("fullnameEN");
            }
        }
        public string fullnameAR
        {
            get
            {
                return _fullnameAR;
            }
            set
            {
                this._fullnameAR = value;
                RaisePropertyChanged("fullnameAR");
            }
        }
        public string email
        {
            get
            {
                return _email;
            }
            set
            {
                this._email = value;
                RaisePropertyChanged("email");
            }
        }
        public string mobile
        {
            get
            {
                return _mobile;
            }
            set
            {
                this._mobile = value;
                RaisePropertyChanged("mobile");
            }
        }
        /// <summary>
        /// The webview sign-in checks this field: a null entity or an empty idn is treated as an
        /// unverified user.
        /// </summary>
        public string idn
        {
            get
            {
                return _idn;
            }
            set
            {
                this._idn = value;
                RaisePropertyChanged("idn");
            }
        }
		#endregion
	}
}
