/*
 * Event data carrying one Connected flag, set once by the constructor and exposed as a public
 * field.
 */
using System;
using System.ComponentModel;

namespace DataNetBase {
	[BrowsableAttribute(false), EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal class GSMConnectionStatusEventArgs : EventArgs {
		public bool Connected;

		public GSMConnectionStatusEventArgs(bool Connected) {
			this.Connected = Connected;
		}

	} // End Class GSMConnectionStatusEventArgs
} // End Namespace DataNetBase
