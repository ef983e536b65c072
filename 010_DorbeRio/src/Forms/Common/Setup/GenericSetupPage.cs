using System.Drawing;
using System.Windows.Forms;
using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.Forms.Common.Setup
{
    /// <summary>
    /// One page of a logger's setup dialog. The page reads its device in Initialize; the
    /// Validate... checks are the ones a page's own rules replace.
    /// </summary>
    public class GenericSetupPage : UserControl
    {
        protected MicroXDevice deviceInfo;
        protected MicroXDevice DeviceInfo { get { return deviceInfo; } set { deviceInfo = value; } }
        protected ToolTip ToolTipInfo = new ToolTip();
        public Image Image { get; set; }
        public override string Text { get; set; }
        public ProtocolTypeEnum ProtocolType { get; set; }
        /// <summary>The tab control the page is shown in, so a failed check can bring it forward.</summary>
        public TabControl SetupView { get; set; }

        public virtual void Initialize(MicroXDevice deviceInfo)
        {
            this.deviceInfo = deviceInfo;
            ProtocolType = deviceInfo.Protocol;
        }

        public virtual void RefreshControls() { }
        public virtual void HandleControlChange(int option) { }
        public virtual bool CanLoseFocus() { return true; }

        protected virtual bool ValidateSN() { return true; }
        protected virtual bool ValidateComment() { return true; }
        protected virtual bool ValidateInterval() { return true; }
        protected virtual bool ValidateAveraging() { return true; }
    }
}
