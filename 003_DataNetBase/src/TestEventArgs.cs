/*
 * Event data pairing an Email flag with a ContactInformation, both set in the constructor and held
 * as public fields.
 */
using System;
using System.ComponentModel;

namespace DataNetBase {
	[BrowsableAttribute(false), EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal class TestEventArgs : EventArgs {
		public bool Email;
		public ContactInformation ContactInfo;

		public TestEventArgs(bool Email, ContactInformation ContactInfo) {
			this.Email = Email;
			this.ContactInfo = ContactInfo;
		}

	} // End Class TestEventArgs
} // End Namespace DataNetBase
