using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SoftwareSpace;

namespace Registration
{
    public delegate void ExitDelegate();

    /// <summary>
    /// The registration window of one module: its licence state and the activation key entry.
    /// The key goes to the module's own licence engine.
    /// </summary>
    internal class ValidataWindow : Form
    {
        private static readonly Dictionary<Software, ValidataWindow> OpenWindows = new Dictionary<Software, ValidataWindow>();
        private readonly Software SoftwareInfo;

        internal ValidataWindow(SoftwareSuite Suite, Software SoftwareInfo, ExitDelegate Exit)
        {
            this.SoftwareInfo = SoftwareInfo = SoftwareInfo ?? (Suite.Count > 0 ? Suite[0] : null);
            Text = SoftwareInfo == null ? "" : SoftwareInfo.FullName;
            Size = new Size(380, 170);
            StartPosition = FormStartPosition.CenterScreen;
            Label State = new Label { Dock = DockStyle.Top, Text = SoftwareInfo == null ? "" : SoftwareInfo.ActivationState.ToString() };
            TextBox KeyTextBox = new TextBox { Dock = DockStyle.Top };
            Button RegisterButton = new Button { Text = "Register", Dock = DockStyle.Bottom };
            RegisterButton.Click += (s, e) =>
            {
                if (SoftwareInfo == null) return;
                bool Registered = SoftwareInfo.Register(KeyTextBox.Text);
                State.Text = SoftwareInfo.ActivationState.ToString();
                if (Registered && SoftwareInfo.RequiresRestartOnValidation) Exit();
            };
            Controls.AddRange(new Control[] { KeyTextBox, State, RegisterButton });
            if (SoftwareInfo != null) lock (OpenWindows) OpenWindows[SoftwareInfo] = this;
            FormClosed += (s, e) => { if (SoftwareInfo != null) lock (OpenWindows) OpenWindows.Remove(SoftwareInfo); };
        }

        /// <summary>The window open for this module, or null.</summary>
        internal static ValidataWindow GetObject(Software SoftwareInfo)
        {
            ValidataWindow Window = null;
            if (SoftwareInfo != null) lock (OpenWindows) OpenWindows.TryGetValue(SoftwareInfo, out Window);
            return Window;
        }

        /// <summary>Runs the window on the calling thread until it is closed.</summary>
        internal new void Show()
        {
            ShowDialog();
        }
    }
}
