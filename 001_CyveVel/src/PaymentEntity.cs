/*
 * Holds one payment outlet record for data binding: its count, outlet and category identifiers,
 * names paired with Arabic variants, location and distance. All values are kept as strings,
 * including counts, IDs and distance, so any parsing or numeric comparison falls to the caller.
 * Every setter stores the value and raises PropertyChanged under the matching upper-case name
 * through BaseEntity, without checking whether the value changed.
 */
namespace CyveVel
{
   public class PaymentEntity : BaseEntity
    {
		private string _OUTLET_COUNT;
		/// <summary>
		/// The count is text, so a value such as "12" must be parsed before any arithmetic.
		/// </summary>
		public string OUTLET_COUNT
		{
			get
			{
				return _OUTLET_COUNT;
			}
			set
			{
               _OUTLET_COUNT = value;
			   RaisePropertyChanged("OUTLET_COUNT");
			}
		}
		private string _OUTLET_CATEGORY_ID;
		public string OUTLET_CATEGORY_ID
		{
			get
			{
				return _OUTLET_CATEGORY_ID;
			}
			set
			{
               _OUTLET_CATEGORY_ID = value;
			   RaisePropertyChanged("OUTLET_CATEGORY_ID");
			}
		}
		private string _OUTLET_PARENT_ID;
		/// <summary>
		/// The parent ID sits beside the category ID, but nothing in this class links or checks the
		/// two.
		/// </summary>
		public string OUTLET_PARENT_ID
		{
			get
			{
				return _OUTLET_PARENT_ID;
			}
			set
			{
               _OUTLET_PARENT_ID = value;
			   RaisePropertyChanged("OUTLET_PARENT_ID");
			}
		}
		private string _OUTLET_CATEGORY_NAME;
		public string OUTLET_CATEGORY_NAME
		{
			get
			{
				return _OUTLET_CATEGORY_NAME;
			}
			set
			{
               _OUTLET_CATEGORY_NAME = value;
			   RaisePropertyChanged("OUTLET_CATEGORY_NAME");
			}
		}
		private string _OUTLET_CATEGORY_NAME_ARABIC;
		/// <summary>
		/// Each name and its Arabic variant are independent fields, so setting one never updates
		/// the other.
		/// </summary>
		public string OUTLET_CATEGORY_NAME_ARABIC
		{
			get
			{
				return _OUTLET_CATEGORY_NAME_ARABIC;
			}
			set
			{
               _OUTLET_CATEGORY_NAME_ARABIC = value;
			   RaisePropertyChanged("OUTLET_CATEGORY_NAME_ARABIC");
			}
		}
		private string _OUTLET_NAME_ARABIC;
		public string OUTLET_NAME_ARABIC
		{
			get
			{
				return _OUTLET_NAME_ARABIC;
			}
			set
			{
               _OUTLET_NAME_ARABIC = value;
			   RaisePropertyChanged("OUTLET_NAME_ARABIC");
			}
		}
		private string _OUTLET_NAME;
		public string OUTLET_NAME
		{
			get
			{
				return _OUTLET_NAME;
			}
			set
			{
               _OUTLET_NAME = value;
			   RaisePropertyChanged("OUTLET_NAME");
			}
		}
		private string _PAY_OUTLETS_ID;
		public string PAY_OUTLETS_ID
		{
			get
			{
				return _PAY_OUTLETS_ID;
			}
			set
			{
               _PAY_OUTLETS_ID = value;
			   RaisePropertyChanged("PAY_OUTLETS_ID");
			}
		}
		private string _LOCATION_ID;
		public string LOCATION_ID
		{
			get
			{
				return _LOCATION_ID;
			}
			set
			{
               _LOCATION_ID = value;
			   RaisePropertyChanged("LOCATION_ID");
			}
		}
		private string _LOCATION_NAME;
		public string LOCATION_NAME
		{
			get
			{
				return _LOCATION_NAME;
			}
			set
			{
               _LOCATION_NAME = value;
			   RaisePropertyChanged("LOCATION_NAME");
			}
		}
		private string _LOCATION_NAME_ARABIC;
		public string LOCATION_NAME_ARABIC
		{
			get
			{
				return _LOCATION_NAME_ARABIC;
			}
			set
			{
               _LOCATION_NAME_ARABIC = value;
			   RaisePropertyChanged("LOCATION_NAME_ARABIC");
			}
		}
		private string _Distance;
		/// <summary>
		/// Distance is free text, and this class enforces no unit or number format on it.
		/// </summary>
		public string Distance
		{
			get
			{
				return _Distance;
			}
			set
			{
               _Distance = value;
			   RaisePropertyChanged("Distance");
			}
		}
	}
}
