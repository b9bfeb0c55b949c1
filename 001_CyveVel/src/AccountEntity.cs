/*
 * Holds five string values, E_PER, W_PER, G_PER, S_PER and TotalAmount. Each setter stores its
 * value and then calls the inherited RaisePropertyChanged with that property's name, even when the
 * new value equals the old one.
 */
namespace CyveVel
{
    public class AccountEntity : BaseEntity
    {
        private string _E_PER;
        public string E_PER
        {
            get { return _E_PER; }
            set { _E_PER = value; RaisePropertyChanged("E_PER"); }
        }

        private string _W_PER;
        public string W_PER
        {
            get { return _W_PER; }
            set { _W_PER = value; RaisePropertyChanged("W_PER"); }
        }

        private string _G_PER;
        public string G_PER
        {
            get { return _G_PER; }
            set { _G_PER = value; RaisePropertyChanged("G_PER"); }
        }

        private string _S_PER;
        public string S_PER
        {
            get { return _S_PER; }
            set { _S_PER = value; RaisePropertyChanged("S_PER"); }
        }

        /// <summary>
        /// Kept as a string, so no number format is checked or enforced on assignment.
        /// </summary>
        private string _TotalAmount;
        public string TotalAmount
        {
            get { return _TotalAmount; }
            set { _TotalAmount = value; RaisePropertyChanged("TotalAmount"); }
        }
    }
}
