/*
 * Setup option contract: Initialize supplies a MicroXDevice and owner window; Validate returns
 * bool with message text in errorMsg.
 */
using System;
using System.Windows.Forms;
using DorbeRio.Devices;

namespace DorbeRio.Forms.Common.Setup
{
    public interface IOptionControl
    {
        MicroXDevice.UnitFunctionalityEnum Type { get; }

        bool Checked { get; set; }

        bool Enabled { get; set; }

        bool Validate(out String errorMsg);

        void Initialize(MicroXDevice device, IWin32Window parent);
    }
}
