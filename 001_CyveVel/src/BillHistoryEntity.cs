/*
 * Carries one bill-history row as seven string properties that start null and are never parsed
 * here. Each setter assigns its backing field first and then calls RaisePropertyChanged with a
 * literal matching the property name. Renaming a property without changing its literal would
 * therefore send the old name.
 */
namespace CyveVel
{
	public class BillHistoryEntity : BaseEntity
	{
		private string _billIDField = null;
		public string billIDField { get { return _billIDField; } set { _billIDField = value; RaisePropertyChanged("billIDField"); } }

		private string _billDateField = null;
		public string billDateField { get { return _billDateField; } set { _billDateField = value; RaisePropertyChanged("billDateField"); } }

		private string _endingBalanceField = null;
		public string endingBalanceField { get { return _endingBalanceField; } set { _endingBalanceField = value; RaisePropertyChanged("endingBalanceField"); } }

		private string _paymentIDField = null;
		public string paymentIDField { get { return _paymentIDField; } set { _paymentIDField = value; RaisePropertyChanged("paymentIDField"); } }

		private string _paymentDateField = null;
		public string paymentDateField { get { return _paymentDateField; } set { _paymentDateField = value; RaisePropertyChanged("paymentDateField"); } }

		private string _paymentAmountField = null;
		/// <summary>
		/// Amounts such as this one stay strings, so formatting and any arithmetic fall to the
		/// caller.
		/// </summary>
		public string paymentAmountField { get { return _paymentAmountField; } set { _paymentAmountField = value; RaisePropertyChanged("paymentAmountField"); } }

		private string _descriptionField = null;
		public string descriptionField { get { return _descriptionField; } set { _descriptionField = value; RaisePropertyChanged("descriptionField"); } }
	}
}
