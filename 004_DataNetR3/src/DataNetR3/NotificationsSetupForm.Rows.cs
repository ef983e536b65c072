/*
 * Lets the user set up e-mail and SMS alarm notifications per logger, and maintain the shared
 * contacts and groups lists. Loading fills a tree with one node per logger. UpdateAllFields copies
 * the selected logger's per-sensor notification flags and its battery and connectivity flags into
 * six rows of controls, found by name. SaveDeviceInfo copies the ticks back into the logger that
 * was last shown. Contact pickers write their chosen lists straight into the logger's settings
 * objects. The contacts and groups grids are rebuilt from the global settings after every add,
 * edit or remove.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DataNetAPI;
using DataNetBase;
using DataNetBase.Devices;
using DataNetBase.Sensors;

namespace DataNetR3
{
    // The e-mail/SMS notification setup: per logger, per sensor row, which alarm events notify
    // whom; plus the battery and connectivity alarms and the contacts and groups lists.
    public partial class NotificationsSetupForm
    {
        /// <summary>
        /// Chooses the tab opened on load, and whether UpdateAllFields fills the SMS rows. Any mode
        /// other than SMS fills the e-mail rows.
        /// </summary>
        internal FormModeEnum FormMode;
        /// <summary>
        /// The three name tables are indexed together by row number 0 to 5 and must keep the same
        /// length and order. That row number also picks the sensor settings entry, and the handlers
        /// below pass it in.
        /// </summary>
        private static readonly string[] RowKeys = { "Temperature", "Humidity", "External1", "External2", "External3", "External4" };
        private static readonly string[] RowNames = { "InternalTemperature", "InternalHumidity", "External1", "External2", "External3", "External4" };
        private static readonly string[] ButtonNames = { "InternalTemp", "InternalHumidity", "External1", "External2", "External3", "External4" };

        /// <summary>The controls of one sensor row of a tab.</summary>
        private class Row
        {
            internal Label SensorLabel;
            internal CheckBox HighAlarm, HighWarning, LowAlarm, LowWarning, Normalized;
            internal TextBox HighAlarmText, HighWarningText, LowAlarmText, LowWarningText;
            internal Button Contacts;
        }

        internal NotificationsSetupForm(FormModeEnum FormMode)
        {
            this.FormMode = FormMode;
            InitializeComponent();
        }

        /// <summary>
        /// Searches all nested controls, not only direct children, and gives null when nothing
        /// matches. A match of another control type throws InvalidCastException.
        /// </summary>
        private T Find<T>(string Name) where T : Control { return (T)Controls.Find(Name, true).FirstOrDefault(); }

        /// <summary>
        /// Builds control names from the tab prefix and the tables, then looks each control up
        /// again on every call; nothing is cached. Example: SMS row 0 gives
        /// "SMSTabInternalTemperatureLabel", "SMSTabInternalTempContactsButton" and
        /// "SMSTabTemperatureHighAlarmCheckBox".
        /// </summary>
        private Row GetRow(bool SMS, int Index)
        {
            string p = SMS ? "SMSTab" : "EMailTab", k = p + RowKeys[Index];
            return new Row
            {
                SensorLabel = Find<Label>(p + RowNames[Index] + "Label"), Contacts = Find<Button>(p + ButtonNames[Index] + "ContactsButton"),
                HighAlarm = Find<CheckBox>(k + "HighAlarmCheckBox"), HighWarning = Find<CheckBox>(k + "HighWarningCheckBox"),
                LowAlarm = Find<CheckBox>(k + "LowAlarmCheckBox"), LowWarning = Find<CheckBox>(k + "LowWarningCheckBox"), Normalized = Find<CheckBox>(k + "NormalizedCheckBox"),
                HighAlarmText = Find<TextBox>(k + "HighAlarmTextBox"), HighWarningText = Find<TextBox>(k + "HighWarningTextBox"),
                LowAlarmText = Find<TextBox>(k + "LowAlarmTextBox"), LowWarningText = Find<TextBox>(k + "LowWarningTextBox")
            };
        }

        /// <summary>
        /// Null when no node is selected or the selected node's Tag is not a GenericLogger.
        /// </summary>
        private GenericLogger SelectedLogger { get { return DeviceTreeView.SelectedNode == null ? null : DeviceTreeView.SelectedNode.Tag as GenericLogger; } }

        // The logger whose rows the tabs show: AfterSelect saves to it after the selection has moved on.
        private GenericLogger ShownLogger;

        /// <summary>
        /// Returns null for rows past the logger's sensor settings. Example: with two entries, rows
        /// 2 to 5 give null, and callers treat them as absent.
        /// </summary>
        private NotificationInformation Notification(GenericLogger Logger, int Index, bool SMS)
        {
            if (Index >= Logger.SensorSettingsList.Count) return null;
            return SMS ? Logger.SensorSettingsList[Index].SMSNotificationInfo : Logger.SensorSettingsList[Index].EMailNotificationInfo;
        }

        private void NotificationsSetupForm_Load(object sender, EventArgs e)
        {
            // Contacts mode opens the contacts page. SMS opens the SMS page, and any other mode
            // opens the e-mail page.
            if (FormMode == FormModeEnum.Contacts) NotificationsTabControl.SelectedTab = ContactsPage;
            else AlarmNotificationTabControl.SelectedTab = FormMode == FormModeEnum.SMS ? SMSPage : EMailPage;
            // Each node is also stored on its logger as DeviceTreeNode, and the node's Tag holds
            // the logger, which SelectedLogger reads back.
            foreach (GenericLogger Logger in SettingsFile.BaseSettings.DeviceInfoList.Get<GenericLogger>())
                DeviceTreeView.Nodes.Add(Logger.DeviceTreeNode = new TreeNode(Logger.Comment + " (" + Logger.SerialNumber + ")") { Tag = Logger });
            // Setting SelectedNode raises the tree's AfterSelect event for the first logger. With
            // no loggers nothing is selected and the rows stay as designed.
            if (DeviceTreeView.Nodes.Count > 0) DeviceTreeView.SelectedNode = DeviceTreeView.Nodes[0];
            FillContacts();
        }

        private void UpdateAllFields()
        {
            // ShownLogger is set before the null check, so a cleared selection also clears the
            // save target.
            GenericLogger Logger = ShownLogger = SelectedLogger;
            if (Logger == null) return;
            bool SMS = FormMode == FormModeEnum.SMS;
            for (int i = 0; i < RowKeys.Length; i++)
            {
                Row r = GetRow(SMS, i);
                NotificationInformation Info = Notification(Logger, i, SMS);
                // A row is filled only when the logger has both sensor info and notification
                // settings at that index. Otherwise all eleven of its controls are hidden.
                // Example: a logger with three sensors hides rows 3 to 5.
                if (i < Logger.SensorInfoList.Count && Info != null)
                    UpdateSensorInfo(Logger.SensorInfoList[i], Info, r.SensorLabel, r.HighAlarm, r.HighAlarmText, r.HighWarning, r.HighWarningText, r.LowAlarm, r.LowAlarmText, r.LowWarning, r.LowWarningText, r.Normalized, r.Contacts);
                else
                    foreach (Control c in new Control[] { r.SensorLabel, r.HighAlarm, r.HighAlarmText, r.HighWarning, r.HighWarningText, r.LowAlarm, r.LowAlarmText, r.LowWarning, r.LowWarningText, r.Normalized, r.Contacts })
                        c.Visible = false;
            }
            // Setting Checked to a new value raises CheckedChanged, whose handlers below enable or
            // disable the matching contacts button.
            Find<CheckBox>((SMS ? "SMSTab" : "EMailTab") + "BatteryAlarmCheckBox").Checked = SMS ? Logger.SMSBatteryAlarm : Logger.EMailBatteryAlarm;
            Find<CheckBox>((SMS ? "SMSTab" : "EMailTab") + "ConnectivityAlarmCheckBox").Checked = SMS ? Logger.SMSConnectivityAlarm : Logger.EMailConnectivityAlarm;
        }

        /// <summary>
        /// Writes to ShownLogger rather than SelectedLogger, because during a selection change the
        /// tree already points at the next logger.
        /// </summary>
        private void SaveDeviceInfo(bool SMS)
        {
            GenericLogger Logger = ShownLogger;
            if (Logger == null) return;
            for (int i = 0; i < RowKeys.Length; i++)
            {
                Row r = GetRow(SMS, i);
                NotificationInformation Info = Notification(Logger, i, SMS);
                // Rows with no notification settings, or whose row is hidden, are skipped, so
                // their stored flags stay unchanged. Only checkbox states are read; the row text
                // boxes are not written back.
                if (Info == null || !r.HighAlarm.Visible) continue;
                Info.HighAlarm = r.HighAlarm.Checked; Info.HighWarning = r.HighWarning.Checked;
                Info.LowAlarm = r.LowAlarm.Checked; Info.LowWarning = r.LowWarning.Checked; Info.Normalized = r.Normalized.Checked;
            }
            bool Battery = Find<CheckBox>((SMS ? "SMSTab" : "EMailTab") + "BatteryAlarmCheckBox").Checked;
            bool Connectivity = Find<CheckBox>((SMS ? "SMSTab" : "EMailTab") + "ConnectivityAlarmCheckBox").Checked;
            if (SMS) { Logger.SMSBatteryAlarm = Battery; Logger.SMSConnectivityAlarm = Connectivity; }
            else { Logger.EMailBatteryAlarm = Battery; Logger.EMailConnectivityAlarm = Connectivity; }
            // The ticks live in the logger's day file: the next save (at the latest at close) writes them.
            Logger.NewDataWasAddedSinceLastSave = true;
        }

        /// <summary>
        /// Both wrappers take the tab's checkbox values from the controls of the given tab; the
        /// second one saves the e-mail tab.
        /// </summary>
        private void SMSTabSaveDeviceSMSInfo() { SaveDeviceInfo(true); }
        private void EMailTabSaveDeviceSMSInfo() { SaveDeviceInfo(false); }

        /// <summary>
        /// Refreshes one row's contacts button from its five alarm checkboxes after any of them
        /// changes.
        /// </summary>
        private void RowChanged(bool SMS, int Index)
        {
            Row r = GetRow(SMS, Index);
            UpdateContactsButton(r.Contacts, r.HighAlarm, r.HighWarning, r.LowAlarm, r.LowWarning, r.Normalized);
        }

        private void RowContacts(bool SMS, int Index)
        {
            // Uses the current selection, unlike SaveDeviceInfo. The chosen list goes straight
            // into the notification object, with no separate save step.
            GenericLogger Logger = SelectedLogger;
            NotificationInformation Info = Logger == null ? null : Notification(Logger, Index, SMS);
            if (Info == null) return;
            // Gives the dialog an empty list to start from when the row has none yet.
            if (Info.ContactList == null) Info.ContactList = new SList<BaseContactInformation>();
            SelectContactsForm Select = new SelectContactsForm(Info.ContactList);
            // The list is replaced only when the dialog returns OK and reports a change, so Cancel
            // or an unchanged OK keeps the old list.
            if (Select.ShowDialog(this) == DialogResult.OK && Select.ListWasUpdated) Info.ContactList = Select.ContactGroupList;
        }

        private void SelectDeviceContacts(bool SMS, bool Battery)
        {
            GenericLogger Logger = SelectedLogger;
            if (Logger == null) return;
            // Battery chooses between the battery and connectivity lists, and SMS chooses the
            // channel, giving four possible lists; the same mapping is used for the write-back
            // below.
            SelectContactsForm Select = new SelectContactsForm(Battery ? (SMS ? Logger.BatterySMSContactList : Logger.BatteryEMailContactList) : (SMS ? Logger.ConnectivitySMSContactList : Logger.ConnectivityEMailContactList));
            if (Select.ShowDialog(this) != DialogResult.OK || !Select.ListWasUpdated) return;
            if (Battery && SMS) Logger.BatterySMSContactList = Select.ContactGroupList;
            else if (Battery) Logger.BatteryEMailContactList = Select.ContactGroupList;
            else if (SMS) Logger.ConnectivitySMSContactList = Select.ContactGroupList;
            else Logger.ConnectivityEMailContactList = Select.ContactGroupList;
        }

        private void ContactsForAll(bool SMS)
        {
            GenericLogger Logger = SelectedLogger;
            if (Logger == null) return;
            // Starts from an empty list rather than any row's current contacts.
            SelectContactsForm Select = new SelectContactsForm(new SList<BaseContactInformation>());
            // Unlike the single-row picker, any OK applies, even without ListWasUpdated.
            if (Select.ShowDialog(this) != DialogResult.OK) return;
            for (int i = 0; i < RowKeys.Length; i++)
            {
                NotificationInformation Info = Notification(Logger, i, SMS);
                // Only rows with notification settings and an enabled contacts button get the
                // list. Rows whose button is disabled keep their own contacts.
                if (Info != null && GetRow(SMS, i).Contacts.Enabled) Info.ContactList = Select.ContactGroupList;
            }
        }

        /// <summary>
        /// Sets or clears the five alarm checkboxes on all six rows, hidden rows included.
        /// </summary>
        private void CheckAll(bool SMS, bool Check)
        {
            for (int i = 0; i < RowKeys.Length; i++)
            {
                Row r = GetRow(SMS, i);
                CheckUncheck(Check, r.HighAlarm, r.HighWarning, r.LowAlarm, r.LowWarning, r.Normalized);
            }
        }

        private void UpdateGeneralContactsButton(bool SMS)
        {
            // Enables the tab's "contacts for all" button when at least one of the six row
            // contacts buttons is enabled; with none enabled it is disabled.
            bool Any = Enumerable.Range(0, RowKeys.Length).Any(i => GetRow(SMS, i).Contacts.Enabled);
            Find<Button>((SMS ? "SMSTab" : "EMailTab") + "ContactsForAllButton").Enabled = Any;
        }

        /// <summary>
        /// Fixed row numbers: 0 is internal temperature, 1 internal humidity, and 2 to 5 are
        /// External1 to External4, matching the name tables.
        /// </summary>
        private void SMSTabInternalTemperatureAlarmCheckedChanged(object sender, EventArgs e) { RowChanged(true, 0); }
        private void SMSTabInternalHumidityAlarmCheckedChanged(object sender, EventArgs e) { RowChanged(true, 1); }
        private void SMSTabExternal1AlarmCheckedChanged(object sender, EventArgs e) { RowChanged(true, 2); }
        private void SMSTabExternal2AlarmCheckedChanged(object sender, EventArgs e) { RowChanged(true, 3); }
        private void SMSTabExternal3AlarmCheckedChanged(object sender, EventArgs e) { RowChanged(true, 4); }
        private void SMSTabExternal4AlarmCheckedChanged(object sender, EventArgs e) { RowChanged(true, 5); }
        private void EMailTabInternalTemperatureAlarmCheckedChanged(object sender, EventArgs e) { RowChanged(false, 0); }
        private void EMailTabInternalHumidityAlarmCheckedChanged(object sender, EventArgs e) { RowChanged(false, 1); }
        private void EMailTabExternal1AlarmCheckedChanged(object sender, EventArgs e) { RowChanged(false, 2); }
        private void EMailTabExternal2AlarmCheckedChanged(object sender, EventArgs e) { RowChanged(false, 3); }
        private void EMailTabExternal3AlarmCheckedChanged(object sender, EventArgs e) { RowChanged(false, 4); }
        private void EMailTabExternal4AlarmCheckedChanged(object sender, EventArgs e) { RowChanged(false, 5); }
        /// <summary>
        /// Same row numbers as the checkbox handlers above; each opens the contact picker for that
        /// row's notification settings.
        /// </summary>
        private void SMSTabInternalTempContactsButton_Click(object sender, EventArgs e) { RowContacts(true, 0); }
        private void SMSTabInternalHumidityContactsButton_Click(object sender, EventArgs e) { RowContacts(true, 1); }
        private void SMSTabExternal1ContactsButton_Click(object sender, EventArgs e) { RowContacts(true, 2); }
        private void SMSTabExternal2ContactsButton_Click(object sender, EventArgs e) { RowContacts(true, 3); }
        private void SMSTabExternal3ContactsButton_Click(object sender, EventArgs e) { RowContacts(true, 4); }
        private void SMSTabExternal4ContactsButton_Click(object sender, EventArgs e) { RowContacts(true, 5); }
        private void EMailTabInternalTempContactsButton_Click(object sender, EventArgs e) { RowContacts(false, 0); }
        private void EMailTabInternalHumidityContactsButton_Click(object sender, EventArgs e) { RowContacts(false, 1); }
        private void EMailTabExternal1ContactsButton_Click(object sender, EventArgs e) { RowContacts(false, 2); }
        private void EMailTabExternal2ContactsButton_Click(object sender, EventArgs e) { RowContacts(false, 3); }
        private void EMailTabExternal3ContactsButton_Click(object sender, EventArgs e) { RowContacts(false, 4); }
        private void EMailTabExternal4ContactsButton_Click(object sender, EventArgs e) { RowContacts(false, 5); }
        /// <summary>
        /// The battery and connectivity contacts buttons are usable only while their alarm checkbox
        /// is ticked.
        /// </summary>
        private void SMSTabBatteryAlarmCheckBox_CheckedChanged(object sender, EventArgs e) { SMSTabBatteryContactsButton.Enabled = SMSTabBatteryAlarmCheckBox.Checked; }
        private void EMailTabBatteryAlarmCheckBox_CheckedChanged(object sender, EventArgs e) { EMailTabBatteryContactsButton.Enabled = EMailTabBatteryAlarmCheckBox.Checked; }
        private void SMSTabConnectivityAlarmCheckBox_CheckedChanged(object sender, EventArgs e) { SMSTabConnectivityReceptionContactsButton.Enabled = SMSTabConnectivityAlarmCheckBox.Checked; }
        private void EMailTabConnectivityAlarmCheckBox_CheckedChanged(object sender, EventArgs e) { EMailTabConnectivityReceptionContactsButton.Enabled = EMailTabConnectivityAlarmCheckBox.Checked; }
        /// <summary>
        /// The first argument picks SMS or e-mail, and the second picks battery (true) or
        /// connectivity (false).
        /// </summary>
        private void SMSTabBatteryContactsButton_Click(object sender, EventArgs e) { SelectDeviceContacts(true, true); }
        private void EMailTabBatteryContactsButton_Click(object sender, EventArgs e) { SelectDeviceContacts(false, true); }
        private void SMSTabConnectivityReceptionContactsButton_Click(object sender, EventArgs e) { SelectDeviceContacts(true, false); }
        private void EMailTabConnectivityReceptionContactsButton_Click(object sender, EventArgs e) { SelectDeviceContacts(false, false); }
        private void SMSTabCheckAllButton_Click(object sender, EventArgs e) { CheckAll(true, true); }
        private void SMSTabUncheckAllButton_Click(object sender, EventArgs e) { CheckAll(true, false); }
        private void EMailTabCheckAllButton_Click(object sender, EventArgs e) { CheckAll(false, true); }
        private void EMailTabUncheckAllButton_Click(object sender, EventArgs e) { CheckAll(false, false); }
        private void SMSTabContactsForAllButton_Click(object sender, EventArgs e) { ContactsForAll(true); }
        private void EMailTabContactsForAllButton_Click(object sender, EventArgs e) { ContactsForAll(false); }
        /// <summary>
        /// Event handlers that refresh the "contacts for all" button of their tab.
        /// </summary>
        private void SMSTabUpdateGeneralContactsButton(object sender, EventArgs e) { UpdateGeneralContactsButton(true); }
        private void EMailTabUpdateGeneralContactsButton(object sender, EventArgs e) { UpdateGeneralContactsButton(false); }

        #region Contacts and groups
        private void FillContacts()
        {
            // Clearing DataSource first makes the grid bind the new list even when the previous
            // one is replaced.
            ContactsDataGridView.DataSource = null;
            // Rows are projected in list order with no sorting, so a grid row index equals the
            // settings list index that the selected-row properties use.
            ContactsDataGridView.DataSource = SettingsFile.BaseSettings.ContactsInfoList.Select(c => new { c.Name, c.PhoneNumber, c.Email }).ToList();
            GroupsDataGridView.DataSource = null;
            GroupsDataGridView.DataSource = SettingsFile.BaseSettings.GroupContactsInfoList.Select(g => new { g.Name }).ToList();
        }

        private ContactInformation SelectedContact
        {
            // Relies on the grid keeping the list order of FillContacts, so the grid's current row
            // index is the list index.
            get { return ContactsDataGridView.CurrentRow == null ? null : SettingsFile.BaseSettings.ContactsInfoList[ContactsDataGridView.CurrentRow.Index]; }
        }

        private GroupContactsInformation SelectedGroup
        {
            // Same index rule as SelectedContact, against the groups list.
            get { return GroupsDataGridView.CurrentRow == null ? null : SettingsFile.BaseSettings.GroupContactsInfoList[GroupsDataGridView.CurrentRow.Index]; }
        }

        private void AddContactButton_Click(object sender, EventArgs e)
        {
            ContactInformation Contact = new ContactInformation();
            // The new contact enters the settings list only after OK; on Cancel it is dropped.
            if (new ContactForm(Contact).ShowDialog(this) != DialogResult.OK) return;
            SettingsFile.BaseSettings.ContactsInfoList.Add(Contact);
            FillContacts();
        }

        private void EditContactButton_Click(object sender, EventArgs e)
        {
            // On OK the grid is rebuilt to show the edited values; on Cancel nothing is refreshed.
            if (SelectedContact != null && new ContactForm(SelectedContact).ShowDialog(this) == DialogResult.OK) FillContacts();
        }

        private void RemoveContactButton_Click(object sender, EventArgs e)
        {
            if (SelectedContact == null) return;
            // Removes the contact from the global list only. Logger contact lists are not touched
            // here.
            SettingsFile.BaseSettings.ContactsInfoList.Remove(SelectedContact);
            FillContacts();
        }

        private void AddGroupButton_Click(object sender, EventArgs e)
        {
            GroupContactsInformation Group = new GroupContactsInformation();
            // As for contacts, the new group is added only after OK.
            if (new GroupForm(Group).ShowDialog(this) != DialogResult.OK) return;
            SettingsFile.BaseSettings.GroupContactsInfoList.Add(Group);
            FillContacts();
        }

        private void EditGroupButton_Click(object sender, EventArgs e)
        {
            // The grid is rebuilt only when the group dialog returns OK.
            if (SelectedGroup != null && new GroupForm(SelectedGroup).ShowDialog(this) == DialogResult.OK) FillContacts();
        }

        private void RemoveGroupButton_Click(object sender, EventArgs e)
        {
            if (SelectedGroup == null) return;
            // Removes the group from the global list only, then rebuilds both grids.
            SettingsFile.BaseSettings.GroupContactsInfoList.Remove(SelectedGroup);
            FillContacts();
        }

        /// <summary>
        /// A double-click on a grid row opens the same editor as its Edit button.
        /// </summary>
        private void ContactsDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e) { EditContactButton_Click(sender, e); }
        private void GroupsDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e) { EditGroupButton_Click(sender, e); }
        #endregion
    }
}
