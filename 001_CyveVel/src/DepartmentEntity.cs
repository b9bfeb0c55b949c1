/*
 * Bindable record for a department: identifier, English and Arabic names, head, email and phone,
 * all held as strings. Each setter writes its backing field before raising a change under the
 * literal property name, so listeners already read the new value.
 */
namespace CyveVel
{
    public class DepartmentEntity:BaseEntity
    {
        private string _DEPARTMENT_ID;
        private string _NAME;
        private string _HEAD;
        private string _NAME_ARABIC;
        private string _EMAIL;
        private string _PHONE;

        public string DEPARTMENT_ID { get { return _DEPARTMENT_ID; } set { _DEPARTMENT_ID = value; RaisePropertyChanged("DEPARTMENT_ID"); } }
        public string NAME { get { return _NAME; } set { _NAME = value; RaisePropertyChanged("NAME"); } }
        public string HEAD { get { return _HEAD; } set { _HEAD = value; RaisePropertyChanged("HEAD"); } }
        public string NAME_ARABIC { get { return _NAME_ARABIC; } set { _NAME_ARABIC = value; RaisePropertyChanged("NAME_ARABIC"); } }
        public string EMAIL { get { return _EMAIL; } set { _EMAIL = value; RaisePropertyChanged("EMAIL"); } }
        public string PHONE { get { return _PHONE; } set { _PHONE = value; RaisePropertyChanged("PHONE"); } }
    }
}
