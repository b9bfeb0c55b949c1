/*
 * Carries two token strings, a role, a parent id and content text as notifying properties. Every
 * setter assigns the backing field before calling RaisePropertyChanged, so a handler reading the
 * property already sees the new value.
 */
namespace CyveVel
{
    public class FaqEntity : BaseEntity
    {

        private string _refresh_token;
        public string refresh_token
        {
            get { return _refresh_token; }
            // Each literal must equal its property name exactly; renaming a property without its
            // string would notify under a stale name.
            set { _refresh_token = value; RaisePropertyChanged("refresh_token"); }
        }

        private string _access_token;
        public string access_token
        {
            get { return _access_token; }
            set { _access_token = value; RaisePropertyChanged("access_token"); }
        }

        private string _role;
        public string role
        {
            get { return _role; }
            set { _role = value; RaisePropertyChanged("role"); }
        }

        private string _parentId;
        public string parentId
        {
            get { return _parentId; }
            set { _parentId = value; RaisePropertyChanged("parentId"); }
        }

        private string _detailContentContent;
        public string detailContentContent
        {
            get { return _detailContentContent; }
            set { _detailContentContent = value; RaisePropertyChanged("detailContentContent"); }
        }
    }
}
