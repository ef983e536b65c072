/*
 * Describes one device capability together with how its menu entry should look: visible, enabled,
 * checked and an optional replacement text. The shorter constructors chain to the five-argument
 * one, defaulting Checked to false and Text to an empty string. The single-argument form also
 * makes the entry visible and enabled.
 */
using System.ComponentModel;

namespace DataNetBase.Devices
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal class DeviceCapability
    {
        public DeviceCapability(DeviceCapabilitiesEnum Capability, bool Visible, bool Enabled, bool Checked, string Text)
        {
            this.Capability = Capability;
            this.Visible = Visible;
            this.Enabled = Enabled;
            this.Checked = Checked;
            this.Text = Text;
        }
        public DeviceCapability(DeviceCapabilitiesEnum Capability, bool Visible, bool Enabled, string Text) : this(Capability, Visible, Enabled, false, Text)
        { }
        public DeviceCapability(DeviceCapabilitiesEnum Capability, bool Visible, bool Enabled) : this(Capability, Visible, Enabled, "")
        { }
        public DeviceCapability(DeviceCapabilitiesEnum Capability, bool Visible, bool Enabled, bool Checked) : this(Capability, Visible, Enabled, Checked, "")
        { }

        public DeviceCapability(DeviceCapabilitiesEnum Capability) : this(Capability, true, true, "")
        { }

        /// <summary>
        /// Setters are internal, so code outside this assembly can only read the state given at
        /// construction.
        /// </summary>
        public DeviceCapabilitiesEnum Capability { get; internal set; }
        public string Text { get; internal set; }
        public bool Visible { get; internal set; }
        public bool Enabled { get; internal set; }
        public bool Checked { get; internal set; }


    }
}
