/*
 * Holds one news item for data binding: identifiers, file and image paths, title, overview and
 * detail text, and the IDs of the neighbouring items. Every setter stores the value and then
 * raises PropertyChanged through BaseEntity, so bound views refresh. No setter compares the new
 * value with the old one, so assigning the same string still notifies.
 */
namespace CyveVel
{
    public class NewsEntity : BaseEntity
    {
        private string _ItemId;
		public string ItemId
		{
			get
			{
				return _ItemId;
			}
			set
			{
               _ItemId = value;
			   // The notification string must match the property name exactly, or bound views will
			   // not see the change. The same holds for every setter below.
			   RaisePropertyChanged("ItemId");
			}
		}
		private string _FileName;
		public string FileName
		{
			get
			{
				return _FileName;
			}
			set
			{
               _FileName = value;
			   RaisePropertyChanged("FileName");
			}
		}
		private string _Title;
		public string Title
		{
			get
			{
				return _Title;
			}
			set
			{
               _Title = value;
			   RaisePropertyChanged("Title");
			}
		}
		private string _Overview;
		public string Overview
		{
			get
			{
				return _Overview;
			}
			set
			{
               _Overview = value;
			   RaisePropertyChanged("Overview");
			}
		}
		private string _Detail;
		public string Detail
		{
			get
			{
				return _Detail;
			}
			set
			{
               _Detail = value;
			   RaisePropertyChanged("Detail");
			}
		}
		private string _OtherLangID;
		public string OtherLangID
		{
			get
			{
				return _OtherLangID;
			}
			set
			{
               _OtherLangID = value;
			   RaisePropertyChanged("OtherLangID");
			}
		}
		private string _smallimage;
		/// <summary>
		/// The lower-case name is used as it stands in the notification string, so renaming the
		/// property means changing both places.
		/// </summary>
		public string smallimage
		{
			get
			{
				return _smallimage;
			}
			set
			{
               _smallimage = value;
			   RaisePropertyChanged("smallimage");
			}
		}
        private string _ImageFullPath;
        public string ImageFullPath
        {
            get
            {
                return _ImageFullPath;
            }
            set
            {
                _ImageFullPath = value;
                RaisePropertyChanged("ImageFullPath");
            }
        }
        private string _NextID;
        /// <summary>
        /// NextID and PreviousID are plain strings that are neither checked nor resolved here. Null
        /// or empty values pass through unchanged.
        /// </summary>
        public string NextID
        {
            get
            {
                return _NextID;
            }
            set
            {
                _NextID = value;
                RaisePropertyChanged("NextID");
            }
        }

        private string _PreviousID;
        public string PreviousID
        {
            get
            {
                return _PreviousID;
            }
            set
            {
                _PreviousID = value;
                RaisePropertyChanged("PreviousID");
            }
        }
    }
}
