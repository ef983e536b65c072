/*
 * Holds a device's capabilities as a list and applies them to menu items by matching each item's
 * Tag text against capability names. The Add overloads build DeviceCapability objects, and nothing
 * stops the same capability being added twice. Remove drops every entry for a capability, while
 * the indexer and SetCapabilities use only the first. A tagged item that names no capability is
 * hidden, submenus are handled recursively, and lookups that miss return null and may print a
 * debug line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

using DataNetBase.Settings;


namespace DataNetBase.Devices
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal class DeviceCapabilityList : List<DeviceCapability>
    {
        static DeviceCapabilityList()
        {
        }

        public DeviceCapabilityList()
        {
        }

        /// <summary>
        /// Adds a visible, enabled, unchecked entry with empty text, which SetCapabilities treats
        /// as leaving the menu text alone.
        /// </summary>
        public void Add(DeviceCapabilitiesEnum capability)
        {
            base.Add(new DeviceCapability(capability));
        }
        
        public void Add(DeviceCapabilitiesEnum capability, bool Visible, bool Enabled, string Text)
        {
            base.Add(new DeviceCapability(capability, Visible, Enabled, Text));
        }

        public void Add(DeviceCapabilitiesEnum capability, bool Visible, bool Enabled, bool Checked, string Text)
        {
            base.Add(new DeviceCapability(capability, Visible, Enabled, Checked, Text));
        }

        public void Add(DeviceCapabilitiesEnum capability, bool Visible, bool Enabled)
        {
            base.Add(new DeviceCapability(capability, Visible, Enabled));
        }

        public void Add(DeviceCapabilitiesEnum capability, bool Visible, bool Enabled, bool Checked)
        {
            base.Add(new DeviceCapability(capability, Visible, Enabled, Checked));
        }

        /// <summary>
        /// Removes all entries with this capability, including duplicates left by repeated Add
        /// calls.
        /// </summary>
        public void Remove(DeviceCapabilitiesEnum capability)
        {
            this.RemoveAll(x => x.Capability == capability);
        }


        /// <summary>
        /// Sets the menu item's state from the capability named in its tag
        /// </summary>
        public void SetCapabilities(ToolStripMenuItem MenuItem)
        {
            // With no Tag, the item is left exactly as it was, neither shown nor hidden.
            if (MenuItem.Tag == null)
                return; //something went wrong- userinterface object not found!
            foreach (var devicecapability in this)
            {
                var CapabilityString = devicecapability.Capability.ToString();
                // Compares the Tag's string form with the enum member name using exact,
                // case-sensitive string equality. The loop stops at the first matching entry.
                if (MenuItem.Tag.ToString() == CapabilityString)
                {
                    //Set Enable/disable and visible
                    MenuItem.Enabled = devicecapability.Enabled;
                    MenuItem.Visible = devicecapability.Visible;
                    MenuItem.Checked = devicecapability.Checked;
                    // An empty Text keeps whatever text the menu item already has.
                    if (devicecapability.Text!=string.Empty)
                        MenuItem.Text = devicecapability.Text;

                    //Also do for all dropdown items!
                    if (MenuItem.HasDropDownItems)
                    {
                        // Only ToolStripMenuItem entries are visited; separators and other items
                        // are skipped.
                        foreach (ToolStripMenuItem submenuitem in MenuItem.DropDownItems.OfType<ToolStripMenuItem>())
                        {
                            // Each submenu item is looked up by its own Tag. One without a
                            // matching entry is hidden even though its parent matched.
                            SetCapabilities(submenuitem);
                        }
                    }
                    // Returning here skips the hiding step below.
                    return;
                }
            }
            //Didn't find anything.
            MenuItem.Visible = false;
        }


        /// <summary>
        /// Will return the first capability object where the specified DeviceCapability is defined.
        /// </summary>
        public DeviceCapability this[DeviceCapabilitiesEnum deviceCapabilityID]
        {
            get
            {
                // Collects every match and returns the first, so with duplicates the earliest
                // added entry wins.
                var capabilitiesSubSet = (from devicecapability in this
                                          where devicecapability.Capability == deviceCapabilityID
                                          select devicecapability).ToArray();
                if (capabilitiesSubSet.Length > 0)
                {
                    return capabilitiesSubSet[0];
                }
                else
                {
                    // When no entry exists, the message is printed only if the debug setting is
                    // on. Null is returned either way.
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    {
                        Console.WriteLine(deviceCapabilityID + " : Not declared!");
                        Console.Out.Flush();
                    }
                }
                return null; //Not there.
            }
        }

        public bool Contains(DeviceCapabilitiesEnum deviceCapabilityID)
        {
            // Goes through the indexer, so a missing capability also triggers its debug message.
            // This overload takes the enum; the inherited Contains that takes a DeviceCapability
            // is still available.
            if (this[deviceCapabilityID] == null)
                return false;
            else
                return true;
        }


    }
}
