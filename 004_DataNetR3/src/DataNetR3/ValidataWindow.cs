/*
 * Builds a registration window for one module, or for every module of a suite that is shown in
 * registration and needs validation. A list shows each module's state, trial days left and Key8.
 * The form below acts on the selected module: it starts a trial, registers online with a serial
 * number and user details, or registers offline with an activation key. All the work goes through
 * the module's Software methods. After each action ShowStates refreshes the list and enables only
 * the buttons that still apply. A window opened for a single module is recorded in a static map so
 * GetObject can find it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SoftwareSpace;

namespace Registration
{
    public delegate void ExitDelegate();

    /// <summary>
    /// The registration window: the modules asked for (one module, or every module of the suite that registration
    /// shows and that needs validation), each with its licence state, trial days left and machine key (Key8);
    /// the chosen module's trial, online registration of a serial number with the user's details, and offline
    /// registration with the activation key the manufacturer gave. Everything goes to the module's own licence engine.
    /// </summary>
    internal class ValidataWindow : Form
    {
        /// <summary>
        /// Shared by every window and thread, so it is only touched under its own lock; only
        /// windows built for a single module are recorded.
        /// </summary>
        private static readonly Dictionary<Software, ValidataWindow> OpenWindows = new Dictionary<Software, ValidataWindow>();
        private readonly Software SoftwareInfo;

        internal ValidataWindow(SoftwareSuite Suite, Software SoftwareInfo, ExitDelegate Exit)
        {
            this.SoftwareInfo = SoftwareInfo;
            // With a module given, the suite is not read; without one, a suite with no matching
            // module gives an empty list and disables every action.
            Software[] Modules = (SoftwareInfo != null) ? new[] { SoftwareInfo } : Suite.Where(s => s.ShowInRegistration && s.ValidationRequired).ToArray();
            Text = (SoftwareInfo != null) ? SoftwareInfo.FullName : Suite.Product.FullName;
            Size = new Size(520, 620);
            StartPosition = FormStartPosition.CenterScreen;

            ListView ModuleList = new ListView { Name = "ModuleList", View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false, Dock = DockStyle.Top, Height = 100 };
            // The first column is 200 pixels wide and the other three 95.
            foreach (string Column in new[] { "Module", "State", "Trial days left", "Key" }) ModuleList.Columns.Add(Column, Column == "Module" ? 200 : 95);
            foreach (Software Module in Modules) ModuleList.Items.Add(new ListViewItem(new[] { Module.FullName, "", "", "" }) { Tag = Module });

            TableLayoutPanel Table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
            Button TrialButton = new Button { Name = "TrialButton", Text = "Start trial", AutoSize = true };
            TextBox SerialNumberTextBox = new TextBox { Name = "SerialNumberTextBox", Width = 250 };
            string[] DetailNames = { "Company", "Name", "Email", "Phone", "Country", "State", "City", "Zip", "Street", "Industry" };
            TextBox[] Details = DetailNames.Select(n => new TextBox { Name = n + "TextBox", Width = 250 }).ToArray();
            CheckBox SubscribeCheckBox = new CheckBox { Name = "SubscribeCheckBox", Text = "Subscribe", AutoSize = true };
            Button RegisterOnlineButton = new Button { Name = "RegisterOnlineButton", Text = "Register online", AutoSize = true };
            TextBox ActivationKeyTextBox = new TextBox { Name = "ActivationKeyTextBox", Width = 250 };
            Button RegisterOfflineButton = new Button { Name = "RegisterOfflineButton", Text = "Register offline", AutoSize = true };
            Label MessageLabel = new Label { Name = "MessageLabel", AutoSize = true, ForeColor = Color.DarkRed };

            // Rows are fixed: trial button in row 0, serial number in row 1, the ten detail fields
            // in rows 2 to 11, then Subscribe in row 12, online in 13, activation key in 14,
            // offline in 15 and the message in 16.
            Table.Controls.Add(TrialButton, 1, 0);
            Table.Controls.Add(new Label { Text = "Serial number", AutoSize = true }, 0, 1);
            Table.Controls.Add(SerialNumberTextBox, 1, 1);
            for (int i = 0; i < Details.Length; i++)
            {
                Table.Controls.Add(new Label { Text = DetailNames[i], AutoSize = true }, 0, i + 2);
                Table.Controls.Add(Details[i], 1, i + 2);
            }
            Table.Controls.Add(SubscribeCheckBox, 1, Details.Length + 2);
            Table.Controls.Add(RegisterOnlineButton, 1, Details.Length + 3);
            Table.Controls.Add(new Label { Text = "Activation key", AutoSize = true }, 0, Details.Length + 4);
            Table.Controls.Add(ActivationKeyTextBox, 1, Details.Length + 4);
            Table.Controls.Add(RegisterOfflineButton, 1, Details.Length + 5);
            Table.Controls.Add(MessageLabel, 0, Details.Length + 6);
            Table.SetColumnSpan(MessageLabel, 2);
            // The filling table is added before the top-docked list, so the list is docked first
            // along the top and the table fills what remains.
            Controls.AddRange(new Control[] { Table, ModuleList });

            // The chosen module: the selected row, or the only one.
            System.Func<Software> Selected = () => (ModuleList.SelectedItems.Count > 0) ? (Software)ModuleList.SelectedItems[0].Tag : Modules.FirstOrDefault();
            // Re-reads every module's state, which goes back to its licence engine, so it runs
            // after each action and each selection change.
            MethodInvoker ShowStates = () =>
            {
                foreach (ListViewItem Item in ModuleList.Items)
                {
                    Software Module = (Software)Item.Tag;
                    Item.SubItems[1].Text = Module.ActivationState.ToString();
                    Item.SubItems[2].Text = Module.TrialDaysLeft.ToString();
                    Item.SubItems[3].Text = Module.Key8;
                }
                Software Chosen = Selected();
                // A trial can be started only once and never on an activated module.
                TrialButton.Enabled = (Chosen != null) && !Chosen.TrialStarted && !Chosen.Activated;
                // Both registration buttons stay enabled while the module is in trial or expired;
                // they are disabled only once it is activated.
                RegisterOnlineButton.Enabled = RegisterOfflineButton.Enabled = (Chosen != null) && !Chosen.Activated;
            };
            // A registered module that needs a restart to take effect restarts the program.
            System.Action<bool, string> Done = (Registered, ErrMsg) =>
            {
                // A failure shows the engine's message; a success clears it.
                MessageLabel.Text = Registered ? "" : ErrMsg;
                ShowStates();
                // Exit is left to the ExitDelegate passed in; the window does not close itself.
                if (Registered && Selected().RequiresRestartOnValidation) Exit();
            };

            ModuleList.SelectedIndexChanged += (s, e) => { MessageLabel.Text = ""; ShowStates(); };
            // A module that already has a record does not start a trial again, so the click only
            // refreshes the display.
            TrialButton.Click += (s, e) => { Selected().StartTrial(); MessageLabel.Text = ""; ShowStates(); };
            RegisterOnlineButton.Click += (s, e) =>
            {
                Software Module = Selected();
                string ErrMsg;
                // The serial number is checked against the server first, and the user details are
                // sent only when it is accepted.
                bool Registered = Module.AssignSerialNumber(SerialNumberTextBox.Text, true, out ErrMsg);
                if (Registered)
                {
                    // The arguments follow DetailNames: Company, Name, Email, Phone, Country,
                    // State, City, Zip, Street, Industry, then Subscribe and an empty tag.
                    Module.FillUserDetails(Details[0].Text, Details[1].Text, Details[2].Text, Details[3].Text, Details[4].Text, Details[5].Text,
                        Details[6].Text, Details[7].Text, Details[8].Text, Details[9].Text, SubscribeCheckBox.Checked, "");
                    Registered = Module.Register(out ErrMsg);
                }
                Done(Registered, ErrMsg);
            };
            RegisterOfflineButton.Click += (s, e) =>
            {
                Software Module = Selected();
                string ErrMsg;
                // Short-circuits: the activation key is tried only when the serial number fits the
                // module.
                bool Registered = Module.AssignSerialNumber(SerialNumberTextBox.Text, false, out ErrMsg) && Module.Register(ActivationKeyTextBox.Text);
                // When the serial number is accepted, ErrMsg comes back null and the key is
                // refused, so the fixed text is shown instead.
                Done(Registered, ErrMsg ?? "The activation key was refused");
            };
            // ShowStates then runs explicitly, so rows and buttons are filled even if the
            // selection event has not fired yet.
            if (ModuleList.Items.Count > 0) ModuleList.Items[0].Selected = true;
            ShowStates();

            // A later window for the same module replaces the earlier one in the map.
            if (SoftwareInfo != null) lock (OpenWindows) OpenWindows[SoftwareInfo] = this;
            // The entry is removed on close, so GetObject returns null once the window is gone.
            FormClosed += (s, e) => { if (SoftwareInfo != null) lock (OpenWindows) OpenWindows.Remove(SoftwareInfo); };
        }

        /// <summary>The window open for this module, or null.</summary>
        internal static ValidataWindow GetObject(Software SoftwareInfo)
        {
            ValidataWindow Window = null;
            // A null module always gives null without taking the lock.
            if (SoftwareInfo != null) lock (OpenWindows) OpenWindows.TryGetValue(SoftwareInfo, out Window);
            return Window;
        }

        /// <summary>Runs the window on the calling thread until it is closed.</summary>
        internal new void Show()
        {
            // Hides Form.Show, so code that holds this window as a plain Form still opens it
            // modeless.
            ShowDialog();
        }
    }
}
