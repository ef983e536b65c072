/*
 * Holds one brush in the system control colour, shared statically by every DataViewForm, and
 * delegate types for parameterless callbacks and info-message events.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DataNetBase;

namespace DataNetR3
{
    [Serializable()]
    public partial class DataViewForm : Form, IDeserializationCallback, ISerializable
    {
        static SolidBrush myBrush = new SolidBrush(SystemColors.Control);
        private delegate void CallbackFunction();
        internal delegate void InfoMessageEventHandler(object sender, InfoMessageEventArgs e);
        private delegate void UpdateOnlineDataCallback();
    }
}
