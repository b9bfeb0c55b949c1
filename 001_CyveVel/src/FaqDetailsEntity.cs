/*
 * Holds one FAQ detail: a language id, header text and a nested FaqEntity. Each setter stores its
 * value, then calls the inherited RaisePropertyChanged with its own property name.
 */
namespace CyveVel
{
    public class FaqDetailsEntity : BaseEntity
    {


        private string _languageId;
        public string languageId
        {
            get { return _languageId; }
            set { _languageId = value; RaisePropertyChanged("languageId"); }
        }

        private string _headerContent;
        public string headerContent
        {
            get { return _headerContent; }
            set { _headerContent = value; RaisePropertyChanged("headerContent"); }
        }

        private FaqEntity __AskMeDetailContent;
        public FaqEntity _AskMeDetailContent
        {
            get { return __AskMeDetailContent; }
            // The name passed is "_AskMeDetailContent", with one underscore, matching the property
            // rather than its two-underscore backing field.
            set { __AskMeDetailContent = value; RaisePropertyChanged("_AskMeDetailContent"); }
        }

       

    }
}
