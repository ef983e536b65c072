/*
 * Describes one entry in a search result list. An entry is built either from a device, which then
 * supplies the title, icon and name, or from explicit image and text values. Every property is a
 * plain store except Image and Name, which prefer the device when one is set. SearchCode carries
 * back the code given with the search, and Tag and SearchResultClicked let callers attach their
 * own data and handler.
 */
using System;
using System.Drawing;
using DataNetBase.Devices;

namespace DataNetBase.SearchEngine
{
    class SearchResult
    {
        protected GenericDevice _Device;
        protected Image _Image;
        protected String _Title;
        protected String _Subtitle;
        protected String _Description;
        protected String _FoundText;
		protected String _SearchCode;
        /// <summary>
        /// Shared by all instances and never changed in this class, so while nothing else changes
        /// it, every result without a device is named "Item0".
        /// </summary>
        protected static int CaptionItemNumber = 0;

        public object Tag;

		public SearchResult(Image Image, String Title, String Subtitle, String Description, String FoundText)
        {
            this.Image = Image;
            this.Title = Title;
            this.Subtitle = Subtitle;
            this.Description = Description;
            this.FoundText = FoundText;
        }

        public SearchResult(GenericDevice Device, String FoundText, String SearchCode)
        {
            this.Device = Device;
            this.FoundText = FoundText;
            this.SearchCode = SearchCode;

            // A null device leaves Title null rather than throwing.
            if (Device != null)
            {
                Title = Device.ToString();
            }
        }

        public SearchResult()
        {
        }

        public SearchResultClickedDelegate SearchResultClicked;

        public GenericDevice Device
        {
            get
            {
                return _Device;
            }
            set
            {
                _Device = value;
            }
        }

		public String SearchCode
		{
			get
			{
				return _SearchCode;
			}
			set 
			{
				_SearchCode = value;
			}
		}

        public Image Image
        {
            get
            {
                // The device's icon image wins whenever the device has an icon box. Otherwise the
                // image given to the constructor or setter is returned, so setting Image has no
                // visible effect while such a device is attached.
                if (Device == null || Device.DeviceIconBox == null)
                {
                    return _Image;
                }

                return Device.DeviceIconBox.Image;
            }
            set
            {
                _Image = value;
            }
        }
        public String Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
            }
        }
        public String Subtitle
        {
            get
            {
                return _Subtitle;
            }
            set
            {
                _Subtitle = value;
            }
        }
        public String Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }

        public String Name
        {
            get
            {
                // Without a device the name comes only from the shared counter, so it does not
                // tell entries apart.
                if (Device == null)
                {
                    return "Item" + CaptionItemNumber.ToString();
                }
                else
                {
                    // Type name and serial number are joined with no separator; for example, type
                    // "Logger" with serial 42 gives "Logger42".
                    return Device.DeviceTypeName + Device.SerialNumber;
                }

            }
        }

        public String FoundText
        {
            get
            {
                return _FoundText;
            }
            set
            {
                _FoundText = value;
            }
        }
    }
}
