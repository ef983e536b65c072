/*
 * Loads the alarms that still lack a reason when the form is built and shows them in a fixed
 * drop-down list. On OK it asks for a reason in a second dialog and stores it against the chosen
 * alarm, and it closes with DialogResult.OK only after that write.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CFR.UI
{
    /// <summary>
    /// Lists the alarms of the audit trail that have no reason yet; OK asks for the reason of the chosen
    /// alarm (ReasonForm) and writes it.
    /// </summary>
    internal class UpdateAlarmReasonForm : Form
    {
        private ComboBox AlarmComboBox = new ComboBox();
        private Button FormOKButton = new Button();
        private Button FormCancelButton = new Button();

        /// <summary>
        /// True when the database returned no alarms without a reason, so a caller can check it
        /// after construction and skip showing an empty dialog.
        /// </summary>
        internal bool NoAlarm;

        internal UpdateAlarmReasonForm()
        {
            List<AlarmEventInformation> Alarms;
            CFRSettingsFile.CFRDB.FindUnexplainedAlarms(out Alarms);
            // NoAlarm is fixed here from the list filled by the call above and is never refreshed
            // while the form is open.
            NoAlarm = (Alarms.Count == 0);

            AlarmComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            AlarmComboBox.Items.AddRange(Alarms.ToArray());
            // With an empty list nothing is selected, so OK later returns without asking for a
            // reason.
            if (!NoAlarm)
                AlarmComboBox.SelectedIndex = 0;
            AlarmComboBox.SetBounds(10, 10, 460, 24);
            FormOKButton.SetBounds(310, 45, 75, 25);
            FormCancelButton.SetBounds(395, 45, 75, 25);
            FormOKButton.Text = "OK";
            FormCancelButton.Text = "Cancel";
            FormCancelButton.DialogResult = DialogResult.Cancel;
            FormOKButton.Click += new EventHandler(FormOKButton_Click);

            Controls.AddRange(new Control[] { AlarmComboBox, FormOKButton, FormCancelButton });
            AcceptButton = FormOKButton;
            CancelButton = FormCancelButton;
            ClientSize = new System.Drawing.Size(480, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Text = CFRSettingsFile.ProductName;
            Icon = CFRSettingsFile.SoftwareIcon;
        }

        private void FormOKButton_Click(object sender, EventArgs e)
        {
            ReasonForm Reason = new ReasonForm();
            // If the reason dialog closes any way other than OK, this form stays open and nothing
            // is written.
            if (AlarmComboBox.SelectedItem == null || Reason.ShowDialog(this) != DialogResult.OK)
                return;

            CFRSettingsFile.CFRDB.UpdateAlarmReason((AlarmEventInformation)AlarmComboBox.SelectedItem, Reason.GetReason());
            DialogResult = DialogResult.OK;
        }
    }
}
