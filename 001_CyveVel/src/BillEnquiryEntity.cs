/*
 * Holds the result of a bill enquiry as plain string properties, each starting null. Every setter
 * stores the value and then passes the property's own name to RaisePropertyChanged, inherited from
 * BaseEntity, without checking whether the value changed.
 */
namespace CyveVel
{
	public class BillEnquiryEntity : BaseEntity
	{
		private string _AccountID = null;
		public string AccountID{ get { return _AccountID; } set { _AccountID = value; RaisePropertyChanged("AccountID"); } }	

		private string _Balance = null;
		/// <summary>
		/// Balance is kept as text, so no number parsing or rounding happens here.
		/// </summary>
		public string Balance{ get { return _Balance; } set { _Balance = value; RaisePropertyChanged("Balance"); } }

		private string _CurrentMonthPaidAmount = null;
		public string CurrentMonthPaidAmount { get { return _CurrentMonthPaidAmount; } set { _CurrentMonthPaidAmount = value; RaisePropertyChanged("CurrentMonthPaidAmount"); } }

		private string _LastReceiptDate = null;
		public string LastReceiptDate { get { return _LastReceiptDate; } set { _LastReceiptDate = value; RaisePropertyChanged("LastReceiptDate"); } }

		private string _Error = null;
		public string Error { get { return _Error; } set { _Error = value; RaisePropertyChanged("Error"); } }
	}
}
