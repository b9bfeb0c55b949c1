/*
 * Base class for bindable entities. It derives from MVVM Light's ViewModelBase so setters can
 * raise PropertyChanged by name, and it carries a status message and a loading flag.
 */
using GalaSoft.MvvmLight;
using System;

namespace CyveVel
{
    public class BaseEntity : ViewModelBase
    {
        private String _Message;
        public String Message
        {
            get
            {
                return _Message;
            }
            set
            {
                _Message = value;
                RaisePropertyChanged("Message");
            }
        }
        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                // Unlike Message, this flag notifies only when the value actually changes.
                if (_isLoading != value)
                {
                    _isLoading = value;
                    RaisePropertyChanged("IsLoading");
                }
            }
        }
    }
}
