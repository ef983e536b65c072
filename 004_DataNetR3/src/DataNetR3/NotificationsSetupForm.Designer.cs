using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DataNetBase;
using DataNetBase.Forms;

namespace DataNetR3
{
    public partial class NotificationsSetupForm : CustomForm
    {
        // Form specifc stuff
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotificationsSetupForm));
            this.NotificationsTabControl = new System.Windows.Forms.TabControl();
            this.NotificationsSetupPage = new System.Windows.Forms.TabPage();
            this.AlarmNotificationTabControl = new System.Windows.Forms.TabControl();
            this.SMSPage = new System.Windows.Forms.TabPage();
            this.SMSTabTemperatureHighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabTemperatureNormalizedCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabTemperatureLowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabTemperatureHighWarningTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabInternalTempContactsButton = new System.Windows.Forms.Button();
            this.SMSTabInternalTemperatureLabel = new System.Windows.Forms.Label();
            this.SMSTabTemperatureLowWarningTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabTemperatureHighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabTemperatureLowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabTemperatureLowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabTemperatureHighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabCheckAllButton = new System.Windows.Forms.Button();
            this.SMSTabUncheckAllButton = new System.Windows.Forms.Button();
            this.SMSTabConnectivityAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabContactsForAllButton = new System.Windows.Forms.Button();
            this.SMSTabNormalizedLabel = new System.Windows.Forms.Label();
            this.SMSTabExternal1LowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabBatteryNormalizedCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabHumidityHighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabReceptionNormalizedCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal4LowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabHumidityNormalizedCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal2HighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabExternal1NormalizedCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal3LowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabExternal3NormalizedCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal3HighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabExternal2NormalizedCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal2LowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabExternal4NormalizedCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal4HighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabHumidityLowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabConnectivityReceptionContactsButton = new System.Windows.Forms.Button();
            this.SMSTabExternal1HighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabBatteryContactsButton = new System.Windows.Forms.Button();
            this.SMSTabExternal4ContactsButton = new System.Windows.Forms.Button();
            this.SMSTabHighAlarmLabel = new System.Windows.Forms.Label();
            this.SMSTabExternal3ContactsButton = new System.Windows.Forms.Button();
            this.SMSTabLowAlarmLabel = new System.Windows.Forms.Label();
            this.SMSTabExternal2ContactsButton = new System.Windows.Forms.Button();
            this.SMSTabExternal1ContactsButton = new System.Windows.Forms.Button();
            this.SMSTabExternal1LowWarningTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabInternalHumidityContactsButton = new System.Windows.Forms.Button();
            this.SMSTabHumidityHighWarningTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabExternal4LowWarningTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabExternal2HighWarningTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabBatteryAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal3LowWarningTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabExternal4Label = new System.Windows.Forms.Label();
            this.SMSTabExternal3HighWarningTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabExternal3Label = new System.Windows.Forms.Label();
            this.SMSTabExternal2LowWarningTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabExternal2Label = new System.Windows.Forms.Label();
            this.SMSTabExternal4HighWarningTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabExternal1Label = new System.Windows.Forms.Label();
            this.SMSTabHumidityLowWarningTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabInternalHumidityLabel = new System.Windows.Forms.Label();
            this.SMSTabExternal1HighWarningTextBox = new System.Windows.Forms.TextBox();
            this.SMSTabHumidityLowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabHighWarningLabel = new System.Windows.Forms.Label();
            this.SMSTabExternal1LowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabLowWarningLabel = new System.Windows.Forms.Label();
            this.SMSTabExternal3LowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal2LowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal4HighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal4LowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal2HighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal3HighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabHumidityHighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal1HighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal1HighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabHumidityHighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal3HighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal2HighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal4LowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal4HighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal2LowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal3LowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabHumidityLowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.SMSTabExternal1LowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailPage = new System.Windows.Forms.TabPage();
            this.EMailTabTemperatureNormalizedCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabInternalTempContactsButton = new System.Windows.Forms.Button();
            this.EMailTabInternalTemperatureLabel = new System.Windows.Forms.Label();
            this.EMailTabTemperatureLowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabTemperatureHighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabTemperatureLowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabTemperatureHighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabTemperatureLowWarningTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabTemperatureHighWarningTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabTemperatureLowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabTemperatureHighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabCheckAllButton = new System.Windows.Forms.Button();
            this.EMailTabUncheckAllButton = new System.Windows.Forms.Button();
            this.EMailTabContactsForAllButton = new System.Windows.Forms.Button();
            this.EMailTabNormalizedLabel = new System.Windows.Forms.Label();
            this.EMailTabBatteryNormalizedCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabReceptionNormalizedCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabHumidityNormalizedCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal1NormalizedCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal3NormalizedCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal2NormalizedCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal4NormalizedCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabConnectivityReceptionContactsButton = new System.Windows.Forms.Button();
            this.EMailTabBatteryContactsButton = new System.Windows.Forms.Button();
            this.EMailTabExternal4ContactsButton = new System.Windows.Forms.Button();
            this.EMailTabExternal3ContactsButton = new System.Windows.Forms.Button();
            this.EMailTabExternal2ContactsButton = new System.Windows.Forms.Button();
            this.EMailTabExternal1ContactsButton = new System.Windows.Forms.Button();
            this.EMailTabInternalHumidityContactsButton = new System.Windows.Forms.Button();
            this.EMailTabConnectivityAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabBatteryAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal4Label = new System.Windows.Forms.Label();
            this.EMailTabExternal3Label = new System.Windows.Forms.Label();
            this.EMailTabExternal2Label = new System.Windows.Forms.Label();
            this.EMailTabExternal1Label = new System.Windows.Forms.Label();
            this.EMailTabInternalHumidityLabel = new System.Windows.Forms.Label();
            this.EMailTabHumidityLowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal1LowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal3LowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal2LowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal4LowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabHumidityHighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal1HighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal3HighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal2HighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal4HighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabHumidityLowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal1LowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal3LowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal2LowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal4LowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabHumidityHighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal1HighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal3HighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal2HighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabExternal4HighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.EMailTabLowWarningLabel = new System.Windows.Forms.Label();
            this.EMailTabHighWarningLabel = new System.Windows.Forms.Label();
            this.EMailTabExternal1HighWarningTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabHumidityLowWarningTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabExternal4HighWarningTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabExternal2LowWarningTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabExternal3HighWarningTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabExternal3LowWarningTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabExternal2HighWarningTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabExternal4LowWarningTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabHumidityHighWarningTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabExternal1LowWarningTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabLowAlarmLabel = new System.Windows.Forms.Label();
            this.EMailTabHighAlarmLabel = new System.Windows.Forms.Label();
            this.EMailTabExternal1HighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabHumidityLowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabExternal4HighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabExternal2LowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabExternal3HighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabExternal3LowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabExternal2HighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabExternal4LowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabHumidityHighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.EMailTabExternal1LowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.DeviceTreeView = new System.Windows.Forms.TreeView();
            this.DeviceImageList = new System.Windows.Forms.ImageList(this.components);
            this.ContactsPage = new System.Windows.Forms.TabPage();
            this.RemoveContactButton = new System.Windows.Forms.Button();
            this.EditContactButton = new System.Windows.Forms.Button();
            this.AddContactButton = new System.Windows.Forms.Button();
            this.ContactsDataGridView = new System.Windows.Forms.DataGridView();
            this.GroupPage = new System.Windows.Forms.TabPage();
            this.RemoveGroupButton = new System.Windows.Forms.Button();
            this.EditGroupButton = new System.Windows.Forms.Button();
            this.AddGroupButton = new System.Windows.Forms.Button();
            this.GroupsDataGridView = new System.Windows.Forms.DataGridView();
            this.CloseButton = new System.Windows.Forms.Button();
            this.NotificationsTabControl.SuspendLayout();
            this.NotificationsSetupPage.SuspendLayout();
            this.AlarmNotificationTabControl.SuspendLayout();
            this.SMSPage.SuspendLayout();
            this.EMailPage.SuspendLayout();
            this.ContactsPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ContactsDataGridView)).BeginInit();
            this.GroupPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GroupsDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // NotificationsTabControl
            // 
            this.NotificationsTabControl.Controls.Add(this.NotificationsSetupPage);
            this.NotificationsTabControl.Controls.Add(this.ContactsPage);
            this.NotificationsTabControl.Controls.Add(this.GroupPage);
            resources.ApplyResources(this.NotificationsTabControl, "NotificationsTabControl");
            this.NotificationsTabControl.Name = "NotificationsTabControl";
            this.NotificationsTabControl.SelectedIndex = 0;
            // 
            // NotificationsSetupPage
            // 
            this.NotificationsSetupPage.Controls.Add(this.AlarmNotificationTabControl);
            this.NotificationsSetupPage.Controls.Add(this.DeviceTreeView);
            resources.ApplyResources(this.NotificationsSetupPage, "NotificationsSetupPage");
            this.NotificationsSetupPage.Name = "NotificationsSetupPage";
            this.NotificationsSetupPage.UseVisualStyleBackColor = true;
            // 
            // AlarmNotificationTabControl
            // 
            this.AlarmNotificationTabControl.Controls.Add(this.SMSPage);
            this.AlarmNotificationTabControl.Controls.Add(this.EMailPage);
            resources.ApplyResources(this.AlarmNotificationTabControl, "AlarmNotificationTabControl");
            this.AlarmNotificationTabControl.Name = "AlarmNotificationTabControl";
            this.AlarmNotificationTabControl.SelectedIndex = 0;
            // 
            // SMSPage
            // 
            this.SMSPage.Controls.Add(this.SMSTabTemperatureHighAlarmTextBox);
            this.SMSPage.Controls.Add(this.SMSTabTemperatureNormalizedCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabTemperatureLowAlarmTextBox);
            this.SMSPage.Controls.Add(this.SMSTabTemperatureHighWarningTextBox);
            this.SMSPage.Controls.Add(this.SMSTabInternalTempContactsButton);
            this.SMSPage.Controls.Add(this.SMSTabInternalTemperatureLabel);
            this.SMSPage.Controls.Add(this.SMSTabTemperatureLowWarningTextBox);
            this.SMSPage.Controls.Add(this.SMSTabTemperatureHighWarningCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabTemperatureLowAlarmCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabTemperatureLowWarningCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabTemperatureHighAlarmCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabCheckAllButton);
            this.SMSPage.Controls.Add(this.SMSTabUncheckAllButton);
            this.SMSPage.Controls.Add(this.SMSTabConnectivityAlarmCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabContactsForAllButton);
            this.SMSPage.Controls.Add(this.SMSTabNormalizedLabel);
            this.SMSPage.Controls.Add(this.SMSTabExternal1LowAlarmTextBox);
            this.SMSPage.Controls.Add(this.SMSTabBatteryNormalizedCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabHumidityHighAlarmTextBox);
            this.SMSPage.Controls.Add(this.SMSTabReceptionNormalizedCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal4LowAlarmTextBox);
            this.SMSPage.Controls.Add(this.SMSTabHumidityNormalizedCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal2HighAlarmTextBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal1NormalizedCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal3LowAlarmTextBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal3NormalizedCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal3HighAlarmTextBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal2NormalizedCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal2LowAlarmTextBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal4NormalizedCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal4HighAlarmTextBox);
            this.SMSPage.Controls.Add(this.SMSTabHumidityLowAlarmTextBox);
            this.SMSPage.Controls.Add(this.SMSTabConnectivityReceptionContactsButton);
            this.SMSPage.Controls.Add(this.SMSTabExternal1HighAlarmTextBox);
            this.SMSPage.Controls.Add(this.SMSTabBatteryContactsButton);
            this.SMSPage.Controls.Add(this.SMSTabExternal4ContactsButton);
            this.SMSPage.Controls.Add(this.SMSTabHighAlarmLabel);
            this.SMSPage.Controls.Add(this.SMSTabExternal3ContactsButton);
            this.SMSPage.Controls.Add(this.SMSTabLowAlarmLabel);
            this.SMSPage.Controls.Add(this.SMSTabExternal2ContactsButton);
            this.SMSPage.Controls.Add(this.SMSTabExternal1ContactsButton);
            this.SMSPage.Controls.Add(this.SMSTabExternal1LowWarningTextBox);
            this.SMSPage.Controls.Add(this.SMSTabInternalHumidityContactsButton);
            this.SMSPage.Controls.Add(this.SMSTabHumidityHighWarningTextBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal4LowWarningTextBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal2HighWarningTextBox);
            this.SMSPage.Controls.Add(this.SMSTabBatteryAlarmCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal3LowWarningTextBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal4Label);
            this.SMSPage.Controls.Add(this.SMSTabExternal3HighWarningTextBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal3Label);
            this.SMSPage.Controls.Add(this.SMSTabExternal2LowWarningTextBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal2Label);
            this.SMSPage.Controls.Add(this.SMSTabExternal4HighWarningTextBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal1Label);
            this.SMSPage.Controls.Add(this.SMSTabHumidityLowWarningTextBox);
            this.SMSPage.Controls.Add(this.SMSTabInternalHumidityLabel);
            this.SMSPage.Controls.Add(this.SMSTabExternal1HighWarningTextBox);
            this.SMSPage.Controls.Add(this.SMSTabHumidityLowAlarmCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabHighWarningLabel);
            this.SMSPage.Controls.Add(this.SMSTabExternal1LowAlarmCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabLowWarningLabel);
            this.SMSPage.Controls.Add(this.SMSTabExternal3LowAlarmCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal2LowAlarmCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal4HighWarningCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal4LowAlarmCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal2HighWarningCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal3HighWarningCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabHumidityHighAlarmCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal1HighWarningCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal1HighAlarmCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabHumidityHighWarningCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal3HighAlarmCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal2HighAlarmCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal4LowWarningCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal4HighAlarmCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal2LowWarningCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal3LowWarningCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabHumidityLowWarningCheckBox);
            this.SMSPage.Controls.Add(this.SMSTabExternal1LowWarningCheckBox);
            resources.ApplyResources(this.SMSPage, "SMSPage");
            this.SMSPage.Name = "SMSPage";
            this.SMSPage.UseVisualStyleBackColor = true;
            // 
            // SMSTabTemperatureHighAlarmTextBox
            // 
            resources.ApplyResources(this.SMSTabTemperatureHighAlarmTextBox, "SMSTabTemperatureHighAlarmTextBox");
            this.SMSTabTemperatureHighAlarmTextBox.Name = "SMSTabTemperatureHighAlarmTextBox";
            this.SMSTabTemperatureHighAlarmTextBox.ReadOnly = true;
            this.SMSTabTemperatureHighAlarmTextBox.ShortcutsEnabled = false;
            this.SMSTabTemperatureHighAlarmTextBox.TabStop = false;
            // 
            // SMSTabTemperatureNormalizedCheckBox
            // 
            resources.ApplyResources(this.SMSTabTemperatureNormalizedCheckBox, "SMSTabTemperatureNormalizedCheckBox");
            this.SMSTabTemperatureNormalizedCheckBox.Name = "SMSTabTemperatureNormalizedCheckBox";
            this.SMSTabTemperatureNormalizedCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabTemperatureNormalizedCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabInternalTemperatureAlarmCheckedChanged);
            // 
            // SMSTabTemperatureLowAlarmTextBox
            // 
            resources.ApplyResources(this.SMSTabTemperatureLowAlarmTextBox, "SMSTabTemperatureLowAlarmTextBox");
            this.SMSTabTemperatureLowAlarmTextBox.Name = "SMSTabTemperatureLowAlarmTextBox";
            this.SMSTabTemperatureLowAlarmTextBox.ReadOnly = true;
            this.SMSTabTemperatureLowAlarmTextBox.ShortcutsEnabled = false;
            this.SMSTabTemperatureLowAlarmTextBox.TabStop = false;
            // 
            // SMSTabTemperatureHighWarningTextBox
            // 
            resources.ApplyResources(this.SMSTabTemperatureHighWarningTextBox, "SMSTabTemperatureHighWarningTextBox");
            this.SMSTabTemperatureHighWarningTextBox.Name = "SMSTabTemperatureHighWarningTextBox";
            this.SMSTabTemperatureHighWarningTextBox.ReadOnly = true;
            this.SMSTabTemperatureHighWarningTextBox.ShortcutsEnabled = false;
            this.SMSTabTemperatureHighWarningTextBox.TabStop = false;
            // 
            // SMSTabInternalTempContactsButton
            // 
            resources.ApplyResources(this.SMSTabInternalTempContactsButton, "SMSTabInternalTempContactsButton");
            this.SMSTabInternalTempContactsButton.Name = "SMSTabInternalTempContactsButton";
            this.SMSTabInternalTempContactsButton.UseVisualStyleBackColor = true;
            this.SMSTabInternalTempContactsButton.EnabledChanged += new System.EventHandler(this.SMSTabUpdateGeneralContactsButton);
            this.SMSTabInternalTempContactsButton.Click += new System.EventHandler(this.SMSTabInternalTempContactsButton_Click);
            // 
            // SMSTabInternalTemperatureLabel
            // 
            resources.ApplyResources(this.SMSTabInternalTemperatureLabel, "SMSTabInternalTemperatureLabel");
            this.SMSTabInternalTemperatureLabel.Name = "SMSTabInternalTemperatureLabel";
            // 
            // SMSTabTemperatureLowWarningTextBox
            // 
            resources.ApplyResources(this.SMSTabTemperatureLowWarningTextBox, "SMSTabTemperatureLowWarningTextBox");
            this.SMSTabTemperatureLowWarningTextBox.Name = "SMSTabTemperatureLowWarningTextBox";
            this.SMSTabTemperatureLowWarningTextBox.ReadOnly = true;
            this.SMSTabTemperatureLowWarningTextBox.ShortcutsEnabled = false;
            this.SMSTabTemperatureLowWarningTextBox.TabStop = false;
            // 
            // SMSTabTemperatureHighWarningCheckBox
            // 
            resources.ApplyResources(this.SMSTabTemperatureHighWarningCheckBox, "SMSTabTemperatureHighWarningCheckBox");
            this.SMSTabTemperatureHighWarningCheckBox.Name = "SMSTabTemperatureHighWarningCheckBox";
            this.SMSTabTemperatureHighWarningCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabTemperatureHighWarningCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabInternalTemperatureAlarmCheckedChanged);
            // 
            // SMSTabTemperatureLowAlarmCheckBox
            // 
            resources.ApplyResources(this.SMSTabTemperatureLowAlarmCheckBox, "SMSTabTemperatureLowAlarmCheckBox");
            this.SMSTabTemperatureLowAlarmCheckBox.Name = "SMSTabTemperatureLowAlarmCheckBox";
            this.SMSTabTemperatureLowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabTemperatureLowAlarmCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabInternalTemperatureAlarmCheckedChanged);
            // 
            // SMSTabTemperatureLowWarningCheckBox
            // 
            resources.ApplyResources(this.SMSTabTemperatureLowWarningCheckBox, "SMSTabTemperatureLowWarningCheckBox");
            this.SMSTabTemperatureLowWarningCheckBox.Name = "SMSTabTemperatureLowWarningCheckBox";
            this.SMSTabTemperatureLowWarningCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabTemperatureLowWarningCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabInternalTemperatureAlarmCheckedChanged);
            // 
            // SMSTabTemperatureHighAlarmCheckBox
            // 
            resources.ApplyResources(this.SMSTabTemperatureHighAlarmCheckBox, "SMSTabTemperatureHighAlarmCheckBox");
            this.SMSTabTemperatureHighAlarmCheckBox.Name = "SMSTabTemperatureHighAlarmCheckBox";
            this.SMSTabTemperatureHighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabTemperatureHighAlarmCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabInternalTemperatureAlarmCheckedChanged);
            // 
            // SMSTabCheckAllButton
            // 
            resources.ApplyResources(this.SMSTabCheckAllButton, "SMSTabCheckAllButton");
            this.SMSTabCheckAllButton.Name = "SMSTabCheckAllButton";
            this.SMSTabCheckAllButton.UseVisualStyleBackColor = true;
            this.SMSTabCheckAllButton.Click += new System.EventHandler(this.SMSTabCheckAllButton_Click);
            // 
            // SMSTabUncheckAllButton
            // 
            resources.ApplyResources(this.SMSTabUncheckAllButton, "SMSTabUncheckAllButton");
            this.SMSTabUncheckAllButton.Name = "SMSTabUncheckAllButton";
            this.SMSTabUncheckAllButton.UseVisualStyleBackColor = true;
            this.SMSTabUncheckAllButton.Click += new System.EventHandler(this.SMSTabUncheckAllButton_Click);
            // 
            // SMSTabConnectivityAlarmCheckBox
            // 
            resources.ApplyResources(this.SMSTabConnectivityAlarmCheckBox, "SMSTabConnectivityAlarmCheckBox");
            this.SMSTabConnectivityAlarmCheckBox.Name = "SMSTabConnectivityAlarmCheckBox";
            this.SMSTabConnectivityAlarmCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabConnectivityAlarmCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabConnectivityAlarmCheckBox_CheckedChanged);
            // 
            // SMSTabContactsForAllButton
            // 
            resources.ApplyResources(this.SMSTabContactsForAllButton, "SMSTabContactsForAllButton");
            this.SMSTabContactsForAllButton.Name = "SMSTabContactsForAllButton";
            this.SMSTabContactsForAllButton.UseVisualStyleBackColor = true;
            this.SMSTabContactsForAllButton.Click += new System.EventHandler(this.SMSTabContactsForAllButton_Click);
            // 
            // SMSTabNormalizedLabel
            // 
            resources.ApplyResources(this.SMSTabNormalizedLabel, "SMSTabNormalizedLabel");
            this.SMSTabNormalizedLabel.Name = "SMSTabNormalizedLabel";
            // 
            // SMSTabExternal1LowAlarmTextBox
            // 
            resources.ApplyResources(this.SMSTabExternal1LowAlarmTextBox, "SMSTabExternal1LowAlarmTextBox");
            this.SMSTabExternal1LowAlarmTextBox.Name = "SMSTabExternal1LowAlarmTextBox";
            this.SMSTabExternal1LowAlarmTextBox.ReadOnly = true;
            this.SMSTabExternal1LowAlarmTextBox.ShortcutsEnabled = false;
            this.SMSTabExternal1LowAlarmTextBox.TabStop = false;
            // 
            // SMSTabBatteryNormalizedCheckBox
            // 
            resources.ApplyResources(this.SMSTabBatteryNormalizedCheckBox, "SMSTabBatteryNormalizedCheckBox");
            this.SMSTabBatteryNormalizedCheckBox.Name = "SMSTabBatteryNormalizedCheckBox";
            this.SMSTabBatteryNormalizedCheckBox.UseVisualStyleBackColor = true;
            // 
            // SMSTabHumidityHighAlarmTextBox
            // 
            resources.ApplyResources(this.SMSTabHumidityHighAlarmTextBox, "SMSTabHumidityHighAlarmTextBox");
            this.SMSTabHumidityHighAlarmTextBox.Name = "SMSTabHumidityHighAlarmTextBox";
            this.SMSTabHumidityHighAlarmTextBox.ReadOnly = true;
            this.SMSTabHumidityHighAlarmTextBox.ShortcutsEnabled = false;
            this.SMSTabHumidityHighAlarmTextBox.TabStop = false;
            // 
            // SMSTabReceptionNormalizedCheckBox
            // 
            resources.ApplyResources(this.SMSTabReceptionNormalizedCheckBox, "SMSTabReceptionNormalizedCheckBox");
            this.SMSTabReceptionNormalizedCheckBox.Name = "SMSTabReceptionNormalizedCheckBox";
            this.SMSTabReceptionNormalizedCheckBox.UseVisualStyleBackColor = true;
            // 
            // SMSTabExternal4LowAlarmTextBox
            // 
            resources.ApplyResources(this.SMSTabExternal4LowAlarmTextBox, "SMSTabExternal4LowAlarmTextBox");
            this.SMSTabExternal4LowAlarmTextBox.Name = "SMSTabExternal4LowAlarmTextBox";
            this.SMSTabExternal4LowAlarmTextBox.ReadOnly = true;
            this.SMSTabExternal4LowAlarmTextBox.ShortcutsEnabled = false;
            this.SMSTabExternal4LowAlarmTextBox.TabStop = false;
            // 
            // SMSTabHumidityNormalizedCheckBox
            // 
            resources.ApplyResources(this.SMSTabHumidityNormalizedCheckBox, "SMSTabHumidityNormalizedCheckBox");
            this.SMSTabHumidityNormalizedCheckBox.Name = "SMSTabHumidityNormalizedCheckBox";
            this.SMSTabHumidityNormalizedCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabHumidityNormalizedCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabInternalHumidityAlarmCheckedChanged);
            // 
            // SMSTabExternal2HighAlarmTextBox
            // 
            resources.ApplyResources(this.SMSTabExternal2HighAlarmTextBox, "SMSTabExternal2HighAlarmTextBox");
            this.SMSTabExternal2HighAlarmTextBox.Name = "SMSTabExternal2HighAlarmTextBox";
            this.SMSTabExternal2HighAlarmTextBox.ReadOnly = true;
            this.SMSTabExternal2HighAlarmTextBox.ShortcutsEnabled = false;
            this.SMSTabExternal2HighAlarmTextBox.TabStop = false;
            // 
            // SMSTabExternal1NormalizedCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal1NormalizedCheckBox, "SMSTabExternal1NormalizedCheckBox");
            this.SMSTabExternal1NormalizedCheckBox.Name = "SMSTabExternal1NormalizedCheckBox";
            this.SMSTabExternal1NormalizedCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal1NormalizedCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal1AlarmCheckedChanged);
            // 
            // SMSTabExternal3LowAlarmTextBox
            // 
            resources.ApplyResources(this.SMSTabExternal3LowAlarmTextBox, "SMSTabExternal3LowAlarmTextBox");
            this.SMSTabExternal3LowAlarmTextBox.Name = "SMSTabExternal3LowAlarmTextBox";
            this.SMSTabExternal3LowAlarmTextBox.ReadOnly = true;
            this.SMSTabExternal3LowAlarmTextBox.ShortcutsEnabled = false;
            this.SMSTabExternal3LowAlarmTextBox.TabStop = false;
            // 
            // SMSTabExternal3NormalizedCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal3NormalizedCheckBox, "SMSTabExternal3NormalizedCheckBox");
            this.SMSTabExternal3NormalizedCheckBox.Name = "SMSTabExternal3NormalizedCheckBox";
            this.SMSTabExternal3NormalizedCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal3NormalizedCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal3AlarmCheckedChanged);
            // 
            // SMSTabExternal3HighAlarmTextBox
            // 
            resources.ApplyResources(this.SMSTabExternal3HighAlarmTextBox, "SMSTabExternal3HighAlarmTextBox");
            this.SMSTabExternal3HighAlarmTextBox.Name = "SMSTabExternal3HighAlarmTextBox";
            this.SMSTabExternal3HighAlarmTextBox.ReadOnly = true;
            this.SMSTabExternal3HighAlarmTextBox.ShortcutsEnabled = false;
            this.SMSTabExternal3HighAlarmTextBox.TabStop = false;
            // 
            // SMSTabExternal2NormalizedCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal2NormalizedCheckBox, "SMSTabExternal2NormalizedCheckBox");
            this.SMSTabExternal2NormalizedCheckBox.Name = "SMSTabExternal2NormalizedCheckBox";
            this.SMSTabExternal2NormalizedCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal2NormalizedCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal2AlarmCheckedChanged);
            // 
            // SMSTabExternal2LowAlarmTextBox
            // 
            resources.ApplyResources(this.SMSTabExternal2LowAlarmTextBox, "SMSTabExternal2LowAlarmTextBox");
            this.SMSTabExternal2LowAlarmTextBox.Name = "SMSTabExternal2LowAlarmTextBox";
            this.SMSTabExternal2LowAlarmTextBox.ReadOnly = true;
            this.SMSTabExternal2LowAlarmTextBox.ShortcutsEnabled = false;
            this.SMSTabExternal2LowAlarmTextBox.TabStop = false;
            // 
            // SMSTabExternal4NormalizedCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal4NormalizedCheckBox, "SMSTabExternal4NormalizedCheckBox");
            this.SMSTabExternal4NormalizedCheckBox.Name = "SMSTabExternal4NormalizedCheckBox";
            this.SMSTabExternal4NormalizedCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal4NormalizedCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal4AlarmCheckedChanged);
            // 
            // SMSTabExternal4HighAlarmTextBox
            // 
            resources.ApplyResources(this.SMSTabExternal4HighAlarmTextBox, "SMSTabExternal4HighAlarmTextBox");
            this.SMSTabExternal4HighAlarmTextBox.Name = "SMSTabExternal4HighAlarmTextBox";
            this.SMSTabExternal4HighAlarmTextBox.ReadOnly = true;
            this.SMSTabExternal4HighAlarmTextBox.ShortcutsEnabled = false;
            this.SMSTabExternal4HighAlarmTextBox.TabStop = false;
            // 
            // SMSTabHumidityLowAlarmTextBox
            // 
            resources.ApplyResources(this.SMSTabHumidityLowAlarmTextBox, "SMSTabHumidityLowAlarmTextBox");
            this.SMSTabHumidityLowAlarmTextBox.Name = "SMSTabHumidityLowAlarmTextBox";
            this.SMSTabHumidityLowAlarmTextBox.ReadOnly = true;
            this.SMSTabHumidityLowAlarmTextBox.ShortcutsEnabled = false;
            this.SMSTabHumidityLowAlarmTextBox.TabStop = false;
            // 
            // SMSTabConnectivityReceptionContactsButton
            // 
            resources.ApplyResources(this.SMSTabConnectivityReceptionContactsButton, "SMSTabConnectivityReceptionContactsButton");
            this.SMSTabConnectivityReceptionContactsButton.Name = "SMSTabConnectivityReceptionContactsButton";
            this.SMSTabConnectivityReceptionContactsButton.UseVisualStyleBackColor = true;
            this.SMSTabConnectivityReceptionContactsButton.EnabledChanged += new System.EventHandler(this.SMSTabUpdateGeneralContactsButton);
            this.SMSTabConnectivityReceptionContactsButton.Click += new System.EventHandler(this.SMSTabConnectivityReceptionContactsButton_Click);
            // 
            // SMSTabExternal1HighAlarmTextBox
            // 
            resources.ApplyResources(this.SMSTabExternal1HighAlarmTextBox, "SMSTabExternal1HighAlarmTextBox");
            this.SMSTabExternal1HighAlarmTextBox.Name = "SMSTabExternal1HighAlarmTextBox";
            this.SMSTabExternal1HighAlarmTextBox.ReadOnly = true;
            this.SMSTabExternal1HighAlarmTextBox.ShortcutsEnabled = false;
            this.SMSTabExternal1HighAlarmTextBox.TabStop = false;
            // 
            // SMSTabBatteryContactsButton
            // 
            resources.ApplyResources(this.SMSTabBatteryContactsButton, "SMSTabBatteryContactsButton");
            this.SMSTabBatteryContactsButton.Name = "SMSTabBatteryContactsButton";
            this.SMSTabBatteryContactsButton.UseVisualStyleBackColor = true;
            this.SMSTabBatteryContactsButton.EnabledChanged += new System.EventHandler(this.SMSTabUpdateGeneralContactsButton);
            this.SMSTabBatteryContactsButton.Click += new System.EventHandler(this.SMSTabBatteryContactsButton_Click);
            // 
            // SMSTabExternal4ContactsButton
            // 
            resources.ApplyResources(this.SMSTabExternal4ContactsButton, "SMSTabExternal4ContactsButton");
            this.SMSTabExternal4ContactsButton.Name = "SMSTabExternal4ContactsButton";
            this.SMSTabExternal4ContactsButton.UseVisualStyleBackColor = true;
            this.SMSTabExternal4ContactsButton.EnabledChanged += new System.EventHandler(this.SMSTabUpdateGeneralContactsButton);
            this.SMSTabExternal4ContactsButton.Click += new System.EventHandler(this.SMSTabExternal4ContactsButton_Click);
            // 
            // SMSTabHighAlarmLabel
            // 
            resources.ApplyResources(this.SMSTabHighAlarmLabel, "SMSTabHighAlarmLabel");
            this.SMSTabHighAlarmLabel.Name = "SMSTabHighAlarmLabel";
            // 
            // SMSTabExternal3ContactsButton
            // 
            resources.ApplyResources(this.SMSTabExternal3ContactsButton, "SMSTabExternal3ContactsButton");
            this.SMSTabExternal3ContactsButton.Name = "SMSTabExternal3ContactsButton";
            this.SMSTabExternal3ContactsButton.UseVisualStyleBackColor = true;
            this.SMSTabExternal3ContactsButton.EnabledChanged += new System.EventHandler(this.SMSTabUpdateGeneralContactsButton);
            this.SMSTabExternal3ContactsButton.Click += new System.EventHandler(this.SMSTabExternal3ContactsButton_Click);
            // 
            // SMSTabLowAlarmLabel
            // 
            resources.ApplyResources(this.SMSTabLowAlarmLabel, "SMSTabLowAlarmLabel");
            this.SMSTabLowAlarmLabel.Name = "SMSTabLowAlarmLabel";
            // 
            // SMSTabExternal2ContactsButton
            // 
            resources.ApplyResources(this.SMSTabExternal2ContactsButton, "SMSTabExternal2ContactsButton");
            this.SMSTabExternal2ContactsButton.Name = "SMSTabExternal2ContactsButton";
            this.SMSTabExternal2ContactsButton.UseVisualStyleBackColor = true;
            this.SMSTabExternal2ContactsButton.EnabledChanged += new System.EventHandler(this.SMSTabUpdateGeneralContactsButton);
            this.SMSTabExternal2ContactsButton.Click += new System.EventHandler(this.SMSTabExternal2ContactsButton_Click);
            // 
            // SMSTabExternal1ContactsButton
            // 
            resources.ApplyResources(this.SMSTabExternal1ContactsButton, "SMSTabExternal1ContactsButton");
            this.SMSTabExternal1ContactsButton.Name = "SMSTabExternal1ContactsButton";
            this.SMSTabExternal1ContactsButton.UseVisualStyleBackColor = true;
            this.SMSTabExternal1ContactsButton.EnabledChanged += new System.EventHandler(this.SMSTabUpdateGeneralContactsButton);
            this.SMSTabExternal1ContactsButton.Click += new System.EventHandler(this.SMSTabExternal1ContactsButton_Click);
            // 
            // SMSTabExternal1LowWarningTextBox
            // 
            resources.ApplyResources(this.SMSTabExternal1LowWarningTextBox, "SMSTabExternal1LowWarningTextBox");
            this.SMSTabExternal1LowWarningTextBox.Name = "SMSTabExternal1LowWarningTextBox";
            this.SMSTabExternal1LowWarningTextBox.ReadOnly = true;
            this.SMSTabExternal1LowWarningTextBox.ShortcutsEnabled = false;
            this.SMSTabExternal1LowWarningTextBox.TabStop = false;
            // 
            // SMSTabInternalHumidityContactsButton
            // 
            resources.ApplyResources(this.SMSTabInternalHumidityContactsButton, "SMSTabInternalHumidityContactsButton");
            this.SMSTabInternalHumidityContactsButton.Name = "SMSTabInternalHumidityContactsButton";
            this.SMSTabInternalHumidityContactsButton.UseVisualStyleBackColor = true;
            this.SMSTabInternalHumidityContactsButton.EnabledChanged += new System.EventHandler(this.SMSTabUpdateGeneralContactsButton);
            this.SMSTabInternalHumidityContactsButton.Click += new System.EventHandler(this.SMSTabInternalHumidityContactsButton_Click);
            // 
            // SMSTabHumidityHighWarningTextBox
            // 
            resources.ApplyResources(this.SMSTabHumidityHighWarningTextBox, "SMSTabHumidityHighWarningTextBox");
            this.SMSTabHumidityHighWarningTextBox.Name = "SMSTabHumidityHighWarningTextBox";
            this.SMSTabHumidityHighWarningTextBox.ReadOnly = true;
            this.SMSTabHumidityHighWarningTextBox.ShortcutsEnabled = false;
            this.SMSTabHumidityHighWarningTextBox.TabStop = false;
            // 
            // SMSTabExternal4LowWarningTextBox
            // 
            resources.ApplyResources(this.SMSTabExternal4LowWarningTextBox, "SMSTabExternal4LowWarningTextBox");
            this.SMSTabExternal4LowWarningTextBox.Name = "SMSTabExternal4LowWarningTextBox";
            this.SMSTabExternal4LowWarningTextBox.ReadOnly = true;
            this.SMSTabExternal4LowWarningTextBox.ShortcutsEnabled = false;
            this.SMSTabExternal4LowWarningTextBox.TabStop = false;
            // 
            // SMSTabExternal2HighWarningTextBox
            // 
            resources.ApplyResources(this.SMSTabExternal2HighWarningTextBox, "SMSTabExternal2HighWarningTextBox");
            this.SMSTabExternal2HighWarningTextBox.Name = "SMSTabExternal2HighWarningTextBox";
            this.SMSTabExternal2HighWarningTextBox.ReadOnly = true;
            this.SMSTabExternal2HighWarningTextBox.ShortcutsEnabled = false;
            this.SMSTabExternal2HighWarningTextBox.TabStop = false;
            // 
            // SMSTabBatteryAlarmCheckBox
            // 
            resources.ApplyResources(this.SMSTabBatteryAlarmCheckBox, "SMSTabBatteryAlarmCheckBox");
            this.SMSTabBatteryAlarmCheckBox.Name = "SMSTabBatteryAlarmCheckBox";
            this.SMSTabBatteryAlarmCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabBatteryAlarmCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabBatteryAlarmCheckBox_CheckedChanged);
            // 
            // SMSTabExternal3LowWarningTextBox
            // 
            resources.ApplyResources(this.SMSTabExternal3LowWarningTextBox, "SMSTabExternal3LowWarningTextBox");
            this.SMSTabExternal3LowWarningTextBox.Name = "SMSTabExternal3LowWarningTextBox";
            this.SMSTabExternal3LowWarningTextBox.ReadOnly = true;
            this.SMSTabExternal3LowWarningTextBox.ShortcutsEnabled = false;
            this.SMSTabExternal3LowWarningTextBox.TabStop = false;
            // 
            // SMSTabExternal4Label
            // 
            resources.ApplyResources(this.SMSTabExternal4Label, "SMSTabExternal4Label");
            this.SMSTabExternal4Label.Name = "SMSTabExternal4Label";
            // 
            // SMSTabExternal3HighWarningTextBox
            // 
            resources.ApplyResources(this.SMSTabExternal3HighWarningTextBox, "SMSTabExternal3HighWarningTextBox");
            this.SMSTabExternal3HighWarningTextBox.Name = "SMSTabExternal3HighWarningTextBox";
            this.SMSTabExternal3HighWarningTextBox.ReadOnly = true;
            this.SMSTabExternal3HighWarningTextBox.ShortcutsEnabled = false;
            this.SMSTabExternal3HighWarningTextBox.TabStop = false;
            // 
            // SMSTabExternal3Label
            // 
            resources.ApplyResources(this.SMSTabExternal3Label, "SMSTabExternal3Label");
            this.SMSTabExternal3Label.Name = "SMSTabExternal3Label";
            // 
            // SMSTabExternal2LowWarningTextBox
            // 
            resources.ApplyResources(this.SMSTabExternal2LowWarningTextBox, "SMSTabExternal2LowWarningTextBox");
            this.SMSTabExternal2LowWarningTextBox.Name = "SMSTabExternal2LowWarningTextBox";
            this.SMSTabExternal2LowWarningTextBox.ReadOnly = true;
            this.SMSTabExternal2LowWarningTextBox.ShortcutsEnabled = false;
            this.SMSTabExternal2LowWarningTextBox.TabStop = false;
            // 
            // SMSTabExternal2Label
            // 
            resources.ApplyResources(this.SMSTabExternal2Label, "SMSTabExternal2Label");
            this.SMSTabExternal2Label.Name = "SMSTabExternal2Label";
            // 
            // SMSTabExternal4HighWarningTextBox
            // 
            resources.ApplyResources(this.SMSTabExternal4HighWarningTextBox, "SMSTabExternal4HighWarningTextBox");
            this.SMSTabExternal4HighWarningTextBox.Name = "SMSTabExternal4HighWarningTextBox";
            this.SMSTabExternal4HighWarningTextBox.ReadOnly = true;
            this.SMSTabExternal4HighWarningTextBox.ShortcutsEnabled = false;
            this.SMSTabExternal4HighWarningTextBox.TabStop = false;
            // 
            // SMSTabExternal1Label
            // 
            resources.ApplyResources(this.SMSTabExternal1Label, "SMSTabExternal1Label");
            this.SMSTabExternal1Label.Name = "SMSTabExternal1Label";
            // 
            // SMSTabHumidityLowWarningTextBox
            // 
            resources.ApplyResources(this.SMSTabHumidityLowWarningTextBox, "SMSTabHumidityLowWarningTextBox");
            this.SMSTabHumidityLowWarningTextBox.Name = "SMSTabHumidityLowWarningTextBox";
            this.SMSTabHumidityLowWarningTextBox.ReadOnly = true;
            this.SMSTabHumidityLowWarningTextBox.ShortcutsEnabled = false;
            this.SMSTabHumidityLowWarningTextBox.TabStop = false;
            // 
            // SMSTabInternalHumidityLabel
            // 
            resources.ApplyResources(this.SMSTabInternalHumidityLabel, "SMSTabInternalHumidityLabel");
            this.SMSTabInternalHumidityLabel.Name = "SMSTabInternalHumidityLabel";
            // 
            // SMSTabExternal1HighWarningTextBox
            // 
            resources.ApplyResources(this.SMSTabExternal1HighWarningTextBox, "SMSTabExternal1HighWarningTextBox");
            this.SMSTabExternal1HighWarningTextBox.Name = "SMSTabExternal1HighWarningTextBox";
            this.SMSTabExternal1HighWarningTextBox.ReadOnly = true;
            this.SMSTabExternal1HighWarningTextBox.ShortcutsEnabled = false;
            this.SMSTabExternal1HighWarningTextBox.TabStop = false;
            // 
            // SMSTabHumidityLowAlarmCheckBox
            // 
            resources.ApplyResources(this.SMSTabHumidityLowAlarmCheckBox, "SMSTabHumidityLowAlarmCheckBox");
            this.SMSTabHumidityLowAlarmCheckBox.Name = "SMSTabHumidityLowAlarmCheckBox";
            this.SMSTabHumidityLowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabHumidityLowAlarmCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabInternalHumidityAlarmCheckedChanged);
            // 
            // SMSTabHighWarningLabel
            // 
            resources.ApplyResources(this.SMSTabHighWarningLabel, "SMSTabHighWarningLabel");
            this.SMSTabHighWarningLabel.Name = "SMSTabHighWarningLabel";
            // 
            // SMSTabExternal1LowAlarmCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal1LowAlarmCheckBox, "SMSTabExternal1LowAlarmCheckBox");
            this.SMSTabExternal1LowAlarmCheckBox.Name = "SMSTabExternal1LowAlarmCheckBox";
            this.SMSTabExternal1LowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal1LowAlarmCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal1AlarmCheckedChanged);
            // 
            // SMSTabLowWarningLabel
            // 
            resources.ApplyResources(this.SMSTabLowWarningLabel, "SMSTabLowWarningLabel");
            this.SMSTabLowWarningLabel.Name = "SMSTabLowWarningLabel";
            // 
            // SMSTabExternal3LowAlarmCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal3LowAlarmCheckBox, "SMSTabExternal3LowAlarmCheckBox");
            this.SMSTabExternal3LowAlarmCheckBox.Name = "SMSTabExternal3LowAlarmCheckBox";
            this.SMSTabExternal3LowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal3LowAlarmCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal3AlarmCheckedChanged);
            // 
            // SMSTabExternal2LowAlarmCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal2LowAlarmCheckBox, "SMSTabExternal2LowAlarmCheckBox");
            this.SMSTabExternal2LowAlarmCheckBox.Name = "SMSTabExternal2LowAlarmCheckBox";
            this.SMSTabExternal2LowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal2LowAlarmCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal2AlarmCheckedChanged);
            // 
            // SMSTabExternal4HighWarningCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal4HighWarningCheckBox, "SMSTabExternal4HighWarningCheckBox");
            this.SMSTabExternal4HighWarningCheckBox.Name = "SMSTabExternal4HighWarningCheckBox";
            this.SMSTabExternal4HighWarningCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal4HighWarningCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal4AlarmCheckedChanged);
            // 
            // SMSTabExternal4LowAlarmCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal4LowAlarmCheckBox, "SMSTabExternal4LowAlarmCheckBox");
            this.SMSTabExternal4LowAlarmCheckBox.Name = "SMSTabExternal4LowAlarmCheckBox";
            this.SMSTabExternal4LowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal4LowAlarmCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal4AlarmCheckedChanged);
            // 
            // SMSTabExternal2HighWarningCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal2HighWarningCheckBox, "SMSTabExternal2HighWarningCheckBox");
            this.SMSTabExternal2HighWarningCheckBox.Name = "SMSTabExternal2HighWarningCheckBox";
            this.SMSTabExternal2HighWarningCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal2HighWarningCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal2AlarmCheckedChanged);
            // 
            // SMSTabExternal3HighWarningCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal3HighWarningCheckBox, "SMSTabExternal3HighWarningCheckBox");
            this.SMSTabExternal3HighWarningCheckBox.Name = "SMSTabExternal3HighWarningCheckBox";
            this.SMSTabExternal3HighWarningCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal3HighWarningCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal3AlarmCheckedChanged);
            // 
            // SMSTabHumidityHighAlarmCheckBox
            // 
            resources.ApplyResources(this.SMSTabHumidityHighAlarmCheckBox, "SMSTabHumidityHighAlarmCheckBox");
            this.SMSTabHumidityHighAlarmCheckBox.Name = "SMSTabHumidityHighAlarmCheckBox";
            this.SMSTabHumidityHighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabHumidityHighAlarmCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabInternalHumidityAlarmCheckedChanged);
            // 
            // SMSTabExternal1HighWarningCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal1HighWarningCheckBox, "SMSTabExternal1HighWarningCheckBox");
            this.SMSTabExternal1HighWarningCheckBox.Name = "SMSTabExternal1HighWarningCheckBox";
            this.SMSTabExternal1HighWarningCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal1HighWarningCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal1AlarmCheckedChanged);
            // 
            // SMSTabExternal1HighAlarmCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal1HighAlarmCheckBox, "SMSTabExternal1HighAlarmCheckBox");
            this.SMSTabExternal1HighAlarmCheckBox.Name = "SMSTabExternal1HighAlarmCheckBox";
            this.SMSTabExternal1HighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal1HighAlarmCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal1AlarmCheckedChanged);
            // 
            // SMSTabHumidityHighWarningCheckBox
            // 
            resources.ApplyResources(this.SMSTabHumidityHighWarningCheckBox, "SMSTabHumidityHighWarningCheckBox");
            this.SMSTabHumidityHighWarningCheckBox.Name = "SMSTabHumidityHighWarningCheckBox";
            this.SMSTabHumidityHighWarningCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabHumidityHighWarningCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabInternalHumidityAlarmCheckedChanged);
            // 
            // SMSTabExternal3HighAlarmCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal3HighAlarmCheckBox, "SMSTabExternal3HighAlarmCheckBox");
            this.SMSTabExternal3HighAlarmCheckBox.Name = "SMSTabExternal3HighAlarmCheckBox";
            this.SMSTabExternal3HighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal3HighAlarmCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal3AlarmCheckedChanged);
            // 
            // SMSTabExternal2HighAlarmCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal2HighAlarmCheckBox, "SMSTabExternal2HighAlarmCheckBox");
            this.SMSTabExternal2HighAlarmCheckBox.Name = "SMSTabExternal2HighAlarmCheckBox";
            this.SMSTabExternal2HighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal2HighAlarmCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal2AlarmCheckedChanged);
            // 
            // SMSTabExternal4LowWarningCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal4LowWarningCheckBox, "SMSTabExternal4LowWarningCheckBox");
            this.SMSTabExternal4LowWarningCheckBox.Name = "SMSTabExternal4LowWarningCheckBox";
            this.SMSTabExternal4LowWarningCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal4LowWarningCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal4AlarmCheckedChanged);
            // 
            // SMSTabExternal4HighAlarmCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal4HighAlarmCheckBox, "SMSTabExternal4HighAlarmCheckBox");
            this.SMSTabExternal4HighAlarmCheckBox.Name = "SMSTabExternal4HighAlarmCheckBox";
            this.SMSTabExternal4HighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal4HighAlarmCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal4AlarmCheckedChanged);
            // 
            // SMSTabExternal2LowWarningCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal2LowWarningCheckBox, "SMSTabExternal2LowWarningCheckBox");
            this.SMSTabExternal2LowWarningCheckBox.Name = "SMSTabExternal2LowWarningCheckBox";
            this.SMSTabExternal2LowWarningCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal2LowWarningCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal2AlarmCheckedChanged);
            // 
            // SMSTabExternal3LowWarningCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal3LowWarningCheckBox, "SMSTabExternal3LowWarningCheckBox");
            this.SMSTabExternal3LowWarningCheckBox.Name = "SMSTabExternal3LowWarningCheckBox";
            this.SMSTabExternal3LowWarningCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal3LowWarningCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal3AlarmCheckedChanged);
            // 
            // SMSTabHumidityLowWarningCheckBox
            // 
            resources.ApplyResources(this.SMSTabHumidityLowWarningCheckBox, "SMSTabHumidityLowWarningCheckBox");
            this.SMSTabHumidityLowWarningCheckBox.Name = "SMSTabHumidityLowWarningCheckBox";
            this.SMSTabHumidityLowWarningCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabHumidityLowWarningCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabInternalHumidityAlarmCheckedChanged);
            // 
            // SMSTabExternal1LowWarningCheckBox
            // 
            resources.ApplyResources(this.SMSTabExternal1LowWarningCheckBox, "SMSTabExternal1LowWarningCheckBox");
            this.SMSTabExternal1LowWarningCheckBox.Name = "SMSTabExternal1LowWarningCheckBox";
            this.SMSTabExternal1LowWarningCheckBox.UseVisualStyleBackColor = true;
            this.SMSTabExternal1LowWarningCheckBox.CheckedChanged += new System.EventHandler(this.SMSTabExternal1AlarmCheckedChanged);
            // 
            // EMailPage
            // 
            this.EMailPage.Controls.Add(this.EMailTabTemperatureNormalizedCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabInternalTempContactsButton);
            this.EMailPage.Controls.Add(this.EMailTabInternalTemperatureLabel);
            this.EMailPage.Controls.Add(this.EMailTabTemperatureLowAlarmCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabTemperatureHighAlarmCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabTemperatureLowWarningCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabTemperatureHighWarningCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabTemperatureLowWarningTextBox);
            this.EMailPage.Controls.Add(this.EMailTabTemperatureHighWarningTextBox);
            this.EMailPage.Controls.Add(this.EMailTabTemperatureLowAlarmTextBox);
            this.EMailPage.Controls.Add(this.EMailTabTemperatureHighAlarmTextBox);
            this.EMailPage.Controls.Add(this.EMailTabCheckAllButton);
            this.EMailPage.Controls.Add(this.EMailTabUncheckAllButton);
            this.EMailPage.Controls.Add(this.EMailTabContactsForAllButton);
            this.EMailPage.Controls.Add(this.EMailTabNormalizedLabel);
            this.EMailPage.Controls.Add(this.EMailTabBatteryNormalizedCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabReceptionNormalizedCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabHumidityNormalizedCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal1NormalizedCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal3NormalizedCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal2NormalizedCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal4NormalizedCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabConnectivityReceptionContactsButton);
            this.EMailPage.Controls.Add(this.EMailTabBatteryContactsButton);
            this.EMailPage.Controls.Add(this.EMailTabExternal4ContactsButton);
            this.EMailPage.Controls.Add(this.EMailTabExternal3ContactsButton);
            this.EMailPage.Controls.Add(this.EMailTabExternal2ContactsButton);
            this.EMailPage.Controls.Add(this.EMailTabExternal1ContactsButton);
            this.EMailPage.Controls.Add(this.EMailTabInternalHumidityContactsButton);
            this.EMailPage.Controls.Add(this.EMailTabConnectivityAlarmCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabBatteryAlarmCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal4Label);
            this.EMailPage.Controls.Add(this.EMailTabExternal3Label);
            this.EMailPage.Controls.Add(this.EMailTabExternal2Label);
            this.EMailPage.Controls.Add(this.EMailTabExternal1Label);
            this.EMailPage.Controls.Add(this.EMailTabInternalHumidityLabel);
            this.EMailPage.Controls.Add(this.EMailTabHumidityLowAlarmCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal1LowAlarmCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal3LowAlarmCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal2LowAlarmCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal4LowAlarmCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabHumidityHighAlarmCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal1HighAlarmCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal3HighAlarmCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal2HighAlarmCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal4HighAlarmCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabHumidityLowWarningCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal1LowWarningCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal3LowWarningCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal2LowWarningCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal4LowWarningCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabHumidityHighWarningCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal1HighWarningCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal3HighWarningCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal2HighWarningCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal4HighWarningCheckBox);
            this.EMailPage.Controls.Add(this.EMailTabLowWarningLabel);
            this.EMailPage.Controls.Add(this.EMailTabHighWarningLabel);
            this.EMailPage.Controls.Add(this.EMailTabExternal1HighWarningTextBox);
            this.EMailPage.Controls.Add(this.EMailTabHumidityLowWarningTextBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal4HighWarningTextBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal2LowWarningTextBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal3HighWarningTextBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal3LowWarningTextBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal2HighWarningTextBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal4LowWarningTextBox);
            this.EMailPage.Controls.Add(this.EMailTabHumidityHighWarningTextBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal1LowWarningTextBox);
            this.EMailPage.Controls.Add(this.EMailTabLowAlarmLabel);
            this.EMailPage.Controls.Add(this.EMailTabHighAlarmLabel);
            this.EMailPage.Controls.Add(this.EMailTabExternal1HighAlarmTextBox);
            this.EMailPage.Controls.Add(this.EMailTabHumidityLowAlarmTextBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal4HighAlarmTextBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal2LowAlarmTextBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal3HighAlarmTextBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal3LowAlarmTextBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal2HighAlarmTextBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal4LowAlarmTextBox);
            this.EMailPage.Controls.Add(this.EMailTabHumidityHighAlarmTextBox);
            this.EMailPage.Controls.Add(this.EMailTabExternal1LowAlarmTextBox);
            resources.ApplyResources(this.EMailPage, "EMailPage");
            this.EMailPage.Name = "EMailPage";
            this.EMailPage.UseVisualStyleBackColor = true;
            // 
            // EMailTabTemperatureNormalizedCheckBox
            // 
            resources.ApplyResources(this.EMailTabTemperatureNormalizedCheckBox, "EMailTabTemperatureNormalizedCheckBox");
            this.EMailTabTemperatureNormalizedCheckBox.Name = "EMailTabTemperatureNormalizedCheckBox";
            this.EMailTabTemperatureNormalizedCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabTemperatureNormalizedCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabInternalTemperatureAlarmCheckedChanged);
            // 
            // EMailTabInternalTempContactsButton
            // 
            resources.ApplyResources(this.EMailTabInternalTempContactsButton, "EMailTabInternalTempContactsButton");
            this.EMailTabInternalTempContactsButton.Name = "EMailTabInternalTempContactsButton";
            this.EMailTabInternalTempContactsButton.UseVisualStyleBackColor = true;
            this.EMailTabInternalTempContactsButton.EnabledChanged += new System.EventHandler(this.EMailTabUpdateGeneralContactsButton);
            this.EMailTabInternalTempContactsButton.Click += new System.EventHandler(this.EMailTabInternalTempContactsButton_Click);
            // 
            // EMailTabInternalTemperatureLabel
            // 
            resources.ApplyResources(this.EMailTabInternalTemperatureLabel, "EMailTabInternalTemperatureLabel");
            this.EMailTabInternalTemperatureLabel.Name = "EMailTabInternalTemperatureLabel";
            // 
            // EMailTabTemperatureLowAlarmCheckBox
            // 
            resources.ApplyResources(this.EMailTabTemperatureLowAlarmCheckBox, "EMailTabTemperatureLowAlarmCheckBox");
            this.EMailTabTemperatureLowAlarmCheckBox.Name = "EMailTabTemperatureLowAlarmCheckBox";
            this.EMailTabTemperatureLowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabTemperatureLowAlarmCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabInternalTemperatureAlarmCheckedChanged);
            // 
            // EMailTabTemperatureHighAlarmCheckBox
            // 
            resources.ApplyResources(this.EMailTabTemperatureHighAlarmCheckBox, "EMailTabTemperatureHighAlarmCheckBox");
            this.EMailTabTemperatureHighAlarmCheckBox.Name = "EMailTabTemperatureHighAlarmCheckBox";
            this.EMailTabTemperatureHighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabTemperatureHighAlarmCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabInternalTemperatureAlarmCheckedChanged);
            // 
            // EMailTabTemperatureLowWarningCheckBox
            // 
            resources.ApplyResources(this.EMailTabTemperatureLowWarningCheckBox, "EMailTabTemperatureLowWarningCheckBox");
            this.EMailTabTemperatureLowWarningCheckBox.Name = "EMailTabTemperatureLowWarningCheckBox";
            this.EMailTabTemperatureLowWarningCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabTemperatureLowWarningCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabInternalTemperatureAlarmCheckedChanged);
            // 
            // EMailTabTemperatureHighWarningCheckBox
            // 
            resources.ApplyResources(this.EMailTabTemperatureHighWarningCheckBox, "EMailTabTemperatureHighWarningCheckBox");
            this.EMailTabTemperatureHighWarningCheckBox.Name = "EMailTabTemperatureHighWarningCheckBox";
            this.EMailTabTemperatureHighWarningCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabTemperatureHighWarningCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabInternalTemperatureAlarmCheckedChanged);
            // 
            // EMailTabTemperatureLowWarningTextBox
            // 
            resources.ApplyResources(this.EMailTabTemperatureLowWarningTextBox, "EMailTabTemperatureLowWarningTextBox");
            this.EMailTabTemperatureLowWarningTextBox.Name = "EMailTabTemperatureLowWarningTextBox";
            this.EMailTabTemperatureLowWarningTextBox.ReadOnly = true;
            this.EMailTabTemperatureLowWarningTextBox.ShortcutsEnabled = false;
            this.EMailTabTemperatureLowWarningTextBox.TabStop = false;
            // 
            // EMailTabTemperatureHighWarningTextBox
            // 
            resources.ApplyResources(this.EMailTabTemperatureHighWarningTextBox, "EMailTabTemperatureHighWarningTextBox");
            this.EMailTabTemperatureHighWarningTextBox.Name = "EMailTabTemperatureHighWarningTextBox";
            this.EMailTabTemperatureHighWarningTextBox.ReadOnly = true;
            this.EMailTabTemperatureHighWarningTextBox.ShortcutsEnabled = false;
            this.EMailTabTemperatureHighWarningTextBox.TabStop = false;
            // 
            // EMailTabTemperatureLowAlarmTextBox
            // 
            resources.ApplyResources(this.EMailTabTemperatureLowAlarmTextBox, "EMailTabTemperatureLowAlarmTextBox");
            this.EMailTabTemperatureLowAlarmTextBox.Name = "EMailTabTemperatureLowAlarmTextBox";
            this.EMailTabTemperatureLowAlarmTextBox.ReadOnly = true;
            this.EMailTabTemperatureLowAlarmTextBox.ShortcutsEnabled = false;
            this.EMailTabTemperatureLowAlarmTextBox.TabStop = false;
            // 
            // EMailTabTemperatureHighAlarmTextBox
            // 
            resources.ApplyResources(this.EMailTabTemperatureHighAlarmTextBox, "EMailTabTemperatureHighAlarmTextBox");
            this.EMailTabTemperatureHighAlarmTextBox.Name = "EMailTabTemperatureHighAlarmTextBox";
            this.EMailTabTemperatureHighAlarmTextBox.ReadOnly = true;
            this.EMailTabTemperatureHighAlarmTextBox.ShortcutsEnabled = false;
            this.EMailTabTemperatureHighAlarmTextBox.TabStop = false;
            // 
            // EMailTabCheckAllButton
            // 
            resources.ApplyResources(this.EMailTabCheckAllButton, "EMailTabCheckAllButton");
            this.EMailTabCheckAllButton.Name = "EMailTabCheckAllButton";
            this.EMailTabCheckAllButton.UseVisualStyleBackColor = true;
            this.EMailTabCheckAllButton.Click += new System.EventHandler(this.EMailTabCheckAllButton_Click);
            // 
            // EMailTabUncheckAllButton
            // 
            resources.ApplyResources(this.EMailTabUncheckAllButton, "EMailTabUncheckAllButton");
            this.EMailTabUncheckAllButton.Name = "EMailTabUncheckAllButton";
            this.EMailTabUncheckAllButton.UseVisualStyleBackColor = true;
            this.EMailTabUncheckAllButton.Click += new System.EventHandler(this.EMailTabUncheckAllButton_Click);
            // 
            // EMailTabContactsForAllButton
            // 
            resources.ApplyResources(this.EMailTabContactsForAllButton, "EMailTabContactsForAllButton");
            this.EMailTabContactsForAllButton.Name = "EMailTabContactsForAllButton";
            this.EMailTabContactsForAllButton.UseVisualStyleBackColor = true;
            this.EMailTabContactsForAllButton.Click += new System.EventHandler(this.EMailTabContactsForAllButton_Click);
            // 
            // EMailTabNormalizedLabel
            // 
            resources.ApplyResources(this.EMailTabNormalizedLabel, "EMailTabNormalizedLabel");
            this.EMailTabNormalizedLabel.Name = "EMailTabNormalizedLabel";
            // 
            // EMailTabBatteryNormalizedCheckBox
            // 
            resources.ApplyResources(this.EMailTabBatteryNormalizedCheckBox, "EMailTabBatteryNormalizedCheckBox");
            this.EMailTabBatteryNormalizedCheckBox.Name = "EMailTabBatteryNormalizedCheckBox";
            this.EMailTabBatteryNormalizedCheckBox.UseVisualStyleBackColor = true;
            // 
            // EMailTabReceptionNormalizedCheckBox
            // 
            resources.ApplyResources(this.EMailTabReceptionNormalizedCheckBox, "EMailTabReceptionNormalizedCheckBox");
            this.EMailTabReceptionNormalizedCheckBox.Name = "EMailTabReceptionNormalizedCheckBox";
            this.EMailTabReceptionNormalizedCheckBox.UseVisualStyleBackColor = true;
            // 
            // EMailTabHumidityNormalizedCheckBox
            // 
            resources.ApplyResources(this.EMailTabHumidityNormalizedCheckBox, "EMailTabHumidityNormalizedCheckBox");
            this.EMailTabHumidityNormalizedCheckBox.Name = "EMailTabHumidityNormalizedCheckBox";
            this.EMailTabHumidityNormalizedCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabHumidityNormalizedCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabInternalHumidityAlarmCheckedChanged);
            // 
            // EMailTabExternal1NormalizedCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal1NormalizedCheckBox, "EMailTabExternal1NormalizedCheckBox");
            this.EMailTabExternal1NormalizedCheckBox.Name = "EMailTabExternal1NormalizedCheckBox";
            this.EMailTabExternal1NormalizedCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal1NormalizedCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal1AlarmCheckedChanged);
            // 
            // EMailTabExternal3NormalizedCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal3NormalizedCheckBox, "EMailTabExternal3NormalizedCheckBox");
            this.EMailTabExternal3NormalizedCheckBox.Name = "EMailTabExternal3NormalizedCheckBox";
            this.EMailTabExternal3NormalizedCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal3NormalizedCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal3AlarmCheckedChanged);
            // 
            // EMailTabExternal2NormalizedCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal2NormalizedCheckBox, "EMailTabExternal2NormalizedCheckBox");
            this.EMailTabExternal2NormalizedCheckBox.Name = "EMailTabExternal2NormalizedCheckBox";
            this.EMailTabExternal2NormalizedCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal2NormalizedCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal2AlarmCheckedChanged);
            // 
            // EMailTabExternal4NormalizedCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal4NormalizedCheckBox, "EMailTabExternal4NormalizedCheckBox");
            this.EMailTabExternal4NormalizedCheckBox.Name = "EMailTabExternal4NormalizedCheckBox";
            this.EMailTabExternal4NormalizedCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal4NormalizedCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal4AlarmCheckedChanged);
            // 
            // EMailTabConnectivityReceptionContactsButton
            // 
            resources.ApplyResources(this.EMailTabConnectivityReceptionContactsButton, "EMailTabConnectivityReceptionContactsButton");
            this.EMailTabConnectivityReceptionContactsButton.Name = "EMailTabConnectivityReceptionContactsButton";
            this.EMailTabConnectivityReceptionContactsButton.UseVisualStyleBackColor = true;
            this.EMailTabConnectivityReceptionContactsButton.EnabledChanged += new System.EventHandler(this.EMailTabUpdateGeneralContactsButton);
            this.EMailTabConnectivityReceptionContactsButton.Click += new System.EventHandler(this.EMailTabConnectivityReceptionContactsButton_Click);
            // 
            // EMailTabBatteryContactsButton
            // 
            resources.ApplyResources(this.EMailTabBatteryContactsButton, "EMailTabBatteryContactsButton");
            this.EMailTabBatteryContactsButton.Name = "EMailTabBatteryContactsButton";
            this.EMailTabBatteryContactsButton.UseVisualStyleBackColor = true;
            this.EMailTabBatteryContactsButton.EnabledChanged += new System.EventHandler(this.EMailTabUpdateGeneralContactsButton);
            this.EMailTabBatteryContactsButton.Click += new System.EventHandler(this.EMailTabBatteryContactsButton_Click);
            // 
            // EMailTabExternal4ContactsButton
            // 
            resources.ApplyResources(this.EMailTabExternal4ContactsButton, "EMailTabExternal4ContactsButton");
            this.EMailTabExternal4ContactsButton.Name = "EMailTabExternal4ContactsButton";
            this.EMailTabExternal4ContactsButton.UseVisualStyleBackColor = true;
            this.EMailTabExternal4ContactsButton.EnabledChanged += new System.EventHandler(this.EMailTabUpdateGeneralContactsButton);
            this.EMailTabExternal4ContactsButton.Click += new System.EventHandler(this.EMailTabExternal4ContactsButton_Click);
            // 
            // EMailTabExternal3ContactsButton
            // 
            resources.ApplyResources(this.EMailTabExternal3ContactsButton, "EMailTabExternal3ContactsButton");
            this.EMailTabExternal3ContactsButton.Name = "EMailTabExternal3ContactsButton";
            this.EMailTabExternal3ContactsButton.UseVisualStyleBackColor = true;
            this.EMailTabExternal3ContactsButton.EnabledChanged += new System.EventHandler(this.EMailTabUpdateGeneralContactsButton);
            this.EMailTabExternal3ContactsButton.Click += new System.EventHandler(this.EMailTabExternal3ContactsButton_Click);
            // 
            // EMailTabExternal2ContactsButton
            // 
            resources.ApplyResources(this.EMailTabExternal2ContactsButton, "EMailTabExternal2ContactsButton");
            this.EMailTabExternal2ContactsButton.Name = "EMailTabExternal2ContactsButton";
            this.EMailTabExternal2ContactsButton.UseVisualStyleBackColor = true;
            this.EMailTabExternal2ContactsButton.EnabledChanged += new System.EventHandler(this.EMailTabUpdateGeneralContactsButton);
            this.EMailTabExternal2ContactsButton.Click += new System.EventHandler(this.EMailTabExternal2ContactsButton_Click);
            // 
            // EMailTabExternal1ContactsButton
            // 
            resources.ApplyResources(this.EMailTabExternal1ContactsButton, "EMailTabExternal1ContactsButton");
            this.EMailTabExternal1ContactsButton.Name = "EMailTabExternal1ContactsButton";
            this.EMailTabExternal1ContactsButton.UseVisualStyleBackColor = true;
            this.EMailTabExternal1ContactsButton.EnabledChanged += new System.EventHandler(this.EMailTabUpdateGeneralContactsButton);
            this.EMailTabExternal1ContactsButton.Click += new System.EventHandler(this.EMailTabExternal1ContactsButton_Click);
            // 
            // EMailTabInternalHumidityContactsButton
            // 
            resources.ApplyResources(this.EMailTabInternalHumidityContactsButton, "EMailTabInternalHumidityContactsButton");
            this.EMailTabInternalHumidityContactsButton.Name = "EMailTabInternalHumidityContactsButton";
            this.EMailTabInternalHumidityContactsButton.UseVisualStyleBackColor = true;
            this.EMailTabInternalHumidityContactsButton.EnabledChanged += new System.EventHandler(this.EMailTabUpdateGeneralContactsButton);
            this.EMailTabInternalHumidityContactsButton.Click += new System.EventHandler(this.EMailTabInternalHumidityContactsButton_Click);
            // 
            // EMailTabConnectivityAlarmCheckBox
            // 
            resources.ApplyResources(this.EMailTabConnectivityAlarmCheckBox, "EMailTabConnectivityAlarmCheckBox");
            this.EMailTabConnectivityAlarmCheckBox.Name = "EMailTabConnectivityAlarmCheckBox";
            this.EMailTabConnectivityAlarmCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabConnectivityAlarmCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabConnectivityAlarmCheckBox_CheckedChanged);
            // 
            // EMailTabBatteryAlarmCheckBox
            // 
            resources.ApplyResources(this.EMailTabBatteryAlarmCheckBox, "EMailTabBatteryAlarmCheckBox");
            this.EMailTabBatteryAlarmCheckBox.Name = "EMailTabBatteryAlarmCheckBox";
            this.EMailTabBatteryAlarmCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabBatteryAlarmCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabBatteryAlarmCheckBox_CheckedChanged);
            // 
            // EMailTabExternal4Label
            // 
            resources.ApplyResources(this.EMailTabExternal4Label, "EMailTabExternal4Label");
            this.EMailTabExternal4Label.Name = "EMailTabExternal4Label";
            // 
            // EMailTabExternal3Label
            // 
            resources.ApplyResources(this.EMailTabExternal3Label, "EMailTabExternal3Label");
            this.EMailTabExternal3Label.Name = "EMailTabExternal3Label";
            // 
            // EMailTabExternal2Label
            // 
            resources.ApplyResources(this.EMailTabExternal2Label, "EMailTabExternal2Label");
            this.EMailTabExternal2Label.Name = "EMailTabExternal2Label";
            // 
            // EMailTabExternal1Label
            // 
            resources.ApplyResources(this.EMailTabExternal1Label, "EMailTabExternal1Label");
            this.EMailTabExternal1Label.Name = "EMailTabExternal1Label";
            // 
            // EMailTabInternalHumidityLabel
            // 
            resources.ApplyResources(this.EMailTabInternalHumidityLabel, "EMailTabInternalHumidityLabel");
            this.EMailTabInternalHumidityLabel.Name = "EMailTabInternalHumidityLabel";
            // 
            // EMailTabHumidityLowAlarmCheckBox
            // 
            resources.ApplyResources(this.EMailTabHumidityLowAlarmCheckBox, "EMailTabHumidityLowAlarmCheckBox");
            this.EMailTabHumidityLowAlarmCheckBox.Name = "EMailTabHumidityLowAlarmCheckBox";
            this.EMailTabHumidityLowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabHumidityLowAlarmCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabInternalHumidityAlarmCheckedChanged);
            // 
            // EMailTabExternal1LowAlarmCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal1LowAlarmCheckBox, "EMailTabExternal1LowAlarmCheckBox");
            this.EMailTabExternal1LowAlarmCheckBox.Name = "EMailTabExternal1LowAlarmCheckBox";
            this.EMailTabExternal1LowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal1LowAlarmCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal1AlarmCheckedChanged);
            // 
            // EMailTabExternal3LowAlarmCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal3LowAlarmCheckBox, "EMailTabExternal3LowAlarmCheckBox");
            this.EMailTabExternal3LowAlarmCheckBox.Name = "EMailTabExternal3LowAlarmCheckBox";
            this.EMailTabExternal3LowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal3LowAlarmCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal3AlarmCheckedChanged);
            // 
            // EMailTabExternal2LowAlarmCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal2LowAlarmCheckBox, "EMailTabExternal2LowAlarmCheckBox");
            this.EMailTabExternal2LowAlarmCheckBox.Name = "EMailTabExternal2LowAlarmCheckBox";
            this.EMailTabExternal2LowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal2LowAlarmCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal2AlarmCheckedChanged);
            // 
            // EMailTabExternal4LowAlarmCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal4LowAlarmCheckBox, "EMailTabExternal4LowAlarmCheckBox");
            this.EMailTabExternal4LowAlarmCheckBox.Name = "EMailTabExternal4LowAlarmCheckBox";
            this.EMailTabExternal4LowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal4LowAlarmCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal4AlarmCheckedChanged);
            // 
            // EMailTabHumidityHighAlarmCheckBox
            // 
            resources.ApplyResources(this.EMailTabHumidityHighAlarmCheckBox, "EMailTabHumidityHighAlarmCheckBox");
            this.EMailTabHumidityHighAlarmCheckBox.Name = "EMailTabHumidityHighAlarmCheckBox";
            this.EMailTabHumidityHighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabHumidityHighAlarmCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabInternalHumidityAlarmCheckedChanged);
            // 
            // EMailTabExternal1HighAlarmCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal1HighAlarmCheckBox, "EMailTabExternal1HighAlarmCheckBox");
            this.EMailTabExternal1HighAlarmCheckBox.Name = "EMailTabExternal1HighAlarmCheckBox";
            this.EMailTabExternal1HighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal1HighAlarmCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal1AlarmCheckedChanged);
            // 
            // EMailTabExternal3HighAlarmCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal3HighAlarmCheckBox, "EMailTabExternal3HighAlarmCheckBox");
            this.EMailTabExternal3HighAlarmCheckBox.Name = "EMailTabExternal3HighAlarmCheckBox";
            this.EMailTabExternal3HighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal3HighAlarmCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal3AlarmCheckedChanged);
            // 
            // EMailTabExternal2HighAlarmCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal2HighAlarmCheckBox, "EMailTabExternal2HighAlarmCheckBox");
            this.EMailTabExternal2HighAlarmCheckBox.Name = "EMailTabExternal2HighAlarmCheckBox";
            this.EMailTabExternal2HighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal2HighAlarmCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal2AlarmCheckedChanged);
            // 
            // EMailTabExternal4HighAlarmCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal4HighAlarmCheckBox, "EMailTabExternal4HighAlarmCheckBox");
            this.EMailTabExternal4HighAlarmCheckBox.Name = "EMailTabExternal4HighAlarmCheckBox";
            this.EMailTabExternal4HighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal4HighAlarmCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal4AlarmCheckedChanged);
            // 
            // EMailTabHumidityLowWarningCheckBox
            // 
            resources.ApplyResources(this.EMailTabHumidityLowWarningCheckBox, "EMailTabHumidityLowWarningCheckBox");
            this.EMailTabHumidityLowWarningCheckBox.Name = "EMailTabHumidityLowWarningCheckBox";
            this.EMailTabHumidityLowWarningCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabHumidityLowWarningCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabInternalHumidityAlarmCheckedChanged);
            // 
            // EMailTabExternal1LowWarningCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal1LowWarningCheckBox, "EMailTabExternal1LowWarningCheckBox");
            this.EMailTabExternal1LowWarningCheckBox.Name = "EMailTabExternal1LowWarningCheckBox";
            this.EMailTabExternal1LowWarningCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal1LowWarningCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal1AlarmCheckedChanged);
            // 
            // EMailTabExternal3LowWarningCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal3LowWarningCheckBox, "EMailTabExternal3LowWarningCheckBox");
            this.EMailTabExternal3LowWarningCheckBox.Name = "EMailTabExternal3LowWarningCheckBox";
            this.EMailTabExternal3LowWarningCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal3LowWarningCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal3AlarmCheckedChanged);
            // 
            // EMailTabExternal2LowWarningCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal2LowWarningCheckBox, "EMailTabExternal2LowWarningCheckBox");
            this.EMailTabExternal2LowWarningCheckBox.Name = "EMailTabExternal2LowWarningCheckBox";
            this.EMailTabExternal2LowWarningCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal2LowWarningCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal2AlarmCheckedChanged);
            // 
            // EMailTabExternal4LowWarningCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal4LowWarningCheckBox, "EMailTabExternal4LowWarningCheckBox");
            this.EMailTabExternal4LowWarningCheckBox.Name = "EMailTabExternal4LowWarningCheckBox";
            this.EMailTabExternal4LowWarningCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal4LowWarningCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal4AlarmCheckedChanged);
            // 
            // EMailTabHumidityHighWarningCheckBox
            // 
            resources.ApplyResources(this.EMailTabHumidityHighWarningCheckBox, "EMailTabHumidityHighWarningCheckBox");
            this.EMailTabHumidityHighWarningCheckBox.Name = "EMailTabHumidityHighWarningCheckBox";
            this.EMailTabHumidityHighWarningCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabHumidityHighWarningCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabInternalHumidityAlarmCheckedChanged);
            // 
            // EMailTabExternal1HighWarningCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal1HighWarningCheckBox, "EMailTabExternal1HighWarningCheckBox");
            this.EMailTabExternal1HighWarningCheckBox.Name = "EMailTabExternal1HighWarningCheckBox";
            this.EMailTabExternal1HighWarningCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal1HighWarningCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal1AlarmCheckedChanged);
            // 
            // EMailTabExternal3HighWarningCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal3HighWarningCheckBox, "EMailTabExternal3HighWarningCheckBox");
            this.EMailTabExternal3HighWarningCheckBox.Name = "EMailTabExternal3HighWarningCheckBox";
            this.EMailTabExternal3HighWarningCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal3HighWarningCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal3AlarmCheckedChanged);
            // 
            // EMailTabExternal2HighWarningCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal2HighWarningCheckBox, "EMailTabExternal2HighWarningCheckBox");
            this.EMailTabExternal2HighWarningCheckBox.Name = "EMailTabExternal2HighWarningCheckBox";
            this.EMailTabExternal2HighWarningCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal2HighWarningCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal2AlarmCheckedChanged);
            // 
            // EMailTabExternal4HighWarningCheckBox
            // 
            resources.ApplyResources(this.EMailTabExternal4HighWarningCheckBox, "EMailTabExternal4HighWarningCheckBox");
            this.EMailTabExternal4HighWarningCheckBox.Name = "EMailTabExternal4HighWarningCheckBox";
            this.EMailTabExternal4HighWarningCheckBox.UseVisualStyleBackColor = true;
            this.EMailTabExternal4HighWarningCheckBox.CheckedChanged += new System.EventHandler(this.EMailTabExternal4AlarmCheckedChanged);
            // 
            // EMailTabLowWarningLabel
            // 
            resources.ApplyResources(this.EMailTabLowWarningLabel, "EMailTabLowWarningLabel");
            this.EMailTabLowWarningLabel.Name = "EMailTabLowWarningLabel";
            // 
            // EMailTabHighWarningLabel
            // 
            resources.ApplyResources(this.EMailTabHighWarningLabel, "EMailTabHighWarningLabel");
            this.EMailTabHighWarningLabel.Name = "EMailTabHighWarningLabel";
            // 
            // EMailTabExternal1HighWarningTextBox
            // 
            resources.ApplyResources(this.EMailTabExternal1HighWarningTextBox, "EMailTabExternal1HighWarningTextBox");
            this.EMailTabExternal1HighWarningTextBox.Name = "EMailTabExternal1HighWarningTextBox";
            this.EMailTabExternal1HighWarningTextBox.ReadOnly = true;
            this.EMailTabExternal1HighWarningTextBox.ShortcutsEnabled = false;
            this.EMailTabExternal1HighWarningTextBox.TabStop = false;
            // 
            // EMailTabHumidityLowWarningTextBox
            // 
            resources.ApplyResources(this.EMailTabHumidityLowWarningTextBox, "EMailTabHumidityLowWarningTextBox");
            this.EMailTabHumidityLowWarningTextBox.Name = "EMailTabHumidityLowWarningTextBox";
            this.EMailTabHumidityLowWarningTextBox.ReadOnly = true;
            this.EMailTabHumidityLowWarningTextBox.ShortcutsEnabled = false;
            this.EMailTabHumidityLowWarningTextBox.TabStop = false;
            // 
            // EMailTabExternal4HighWarningTextBox
            // 
            resources.ApplyResources(this.EMailTabExternal4HighWarningTextBox, "EMailTabExternal4HighWarningTextBox");
            this.EMailTabExternal4HighWarningTextBox.Name = "EMailTabExternal4HighWarningTextBox";
            this.EMailTabExternal4HighWarningTextBox.ReadOnly = true;
            this.EMailTabExternal4HighWarningTextBox.ShortcutsEnabled = false;
            this.EMailTabExternal4HighWarningTextBox.TabStop = false;
            // 
            // EMailTabExternal2LowWarningTextBox
            // 
            resources.ApplyResources(this.EMailTabExternal2LowWarningTextBox, "EMailTabExternal2LowWarningTextBox");
            this.EMailTabExternal2LowWarningTextBox.Name = "EMailTabExternal2LowWarningTextBox";
            this.EMailTabExternal2LowWarningTextBox.ReadOnly = true;
            this.EMailTabExternal2LowWarningTextBox.ShortcutsEnabled = false;
            this.EMailTabExternal2LowWarningTextBox.TabStop = false;
            // 
            // EMailTabExternal3HighWarningTextBox
            // 
            resources.ApplyResources(this.EMailTabExternal3HighWarningTextBox, "EMailTabExternal3HighWarningTextBox");
            this.EMailTabExternal3HighWarningTextBox.Name = "EMailTabExternal3HighWarningTextBox";
            this.EMailTabExternal3HighWarningTextBox.ReadOnly = true;
            this.EMailTabExternal3HighWarningTextBox.ShortcutsEnabled = false;
            this.EMailTabExternal3HighWarningTextBox.TabStop = false;
            // 
            // EMailTabExternal3LowWarningTextBox
            // 
            resources.ApplyResources(this.EMailTabExternal3LowWarningTextBox, "EMailTabExternal3LowWarningTextBox");
            this.EMailTabExternal3LowWarningTextBox.Name = "EMailTabExternal3LowWarningTextBox";
            this.EMailTabExternal3LowWarningTextBox.ReadOnly = true;
            this.EMailTabExternal3LowWarningTextBox.ShortcutsEnabled = false;
            this.EMailTabExternal3LowWarningTextBox.TabStop = false;
            // 
            // EMailTabExternal2HighWarningTextBox
            // 
            resources.ApplyResources(this.EMailTabExternal2HighWarningTextBox, "EMailTabExternal2HighWarningTextBox");
            this.EMailTabExternal2HighWarningTextBox.Name = "EMailTabExternal2HighWarningTextBox";
            this.EMailTabExternal2HighWarningTextBox.ReadOnly = true;
            this.EMailTabExternal2HighWarningTextBox.ShortcutsEnabled = false;
            this.EMailTabExternal2HighWarningTextBox.TabStop = false;
            // 
            // EMailTabExternal4LowWarningTextBox
            // 
            resources.ApplyResources(this.EMailTabExternal4LowWarningTextBox, "EMailTabExternal4LowWarningTextBox");
            this.EMailTabExternal4LowWarningTextBox.Name = "EMailTabExternal4LowWarningTextBox";
            this.EMailTabExternal4LowWarningTextBox.ReadOnly = true;
            this.EMailTabExternal4LowWarningTextBox.ShortcutsEnabled = false;
            this.EMailTabExternal4LowWarningTextBox.TabStop = false;
            // 
            // EMailTabHumidityHighWarningTextBox
            // 
            resources.ApplyResources(this.EMailTabHumidityHighWarningTextBox, "EMailTabHumidityHighWarningTextBox");
            this.EMailTabHumidityHighWarningTextBox.Name = "EMailTabHumidityHighWarningTextBox";
            this.EMailTabHumidityHighWarningTextBox.ReadOnly = true;
            this.EMailTabHumidityHighWarningTextBox.ShortcutsEnabled = false;
            this.EMailTabHumidityHighWarningTextBox.TabStop = false;
            // 
            // EMailTabExternal1LowWarningTextBox
            // 
            resources.ApplyResources(this.EMailTabExternal1LowWarningTextBox, "EMailTabExternal1LowWarningTextBox");
            this.EMailTabExternal1LowWarningTextBox.Name = "EMailTabExternal1LowWarningTextBox";
            this.EMailTabExternal1LowWarningTextBox.ReadOnly = true;
            this.EMailTabExternal1LowWarningTextBox.ShortcutsEnabled = false;
            this.EMailTabExternal1LowWarningTextBox.TabStop = false;
            // 
            // EMailTabLowAlarmLabel
            // 
            resources.ApplyResources(this.EMailTabLowAlarmLabel, "EMailTabLowAlarmLabel");
            this.EMailTabLowAlarmLabel.Name = "EMailTabLowAlarmLabel";
            // 
            // EMailTabHighAlarmLabel
            // 
            resources.ApplyResources(this.EMailTabHighAlarmLabel, "EMailTabHighAlarmLabel");
            this.EMailTabHighAlarmLabel.Name = "EMailTabHighAlarmLabel";
            // 
            // EMailTabExternal1HighAlarmTextBox
            // 
            resources.ApplyResources(this.EMailTabExternal1HighAlarmTextBox, "EMailTabExternal1HighAlarmTextBox");
            this.EMailTabExternal1HighAlarmTextBox.Name = "EMailTabExternal1HighAlarmTextBox";
            this.EMailTabExternal1HighAlarmTextBox.ReadOnly = true;
            this.EMailTabExternal1HighAlarmTextBox.ShortcutsEnabled = false;
            this.EMailTabExternal1HighAlarmTextBox.TabStop = false;
            // 
            // EMailTabHumidityLowAlarmTextBox
            // 
            resources.ApplyResources(this.EMailTabHumidityLowAlarmTextBox, "EMailTabHumidityLowAlarmTextBox");
            this.EMailTabHumidityLowAlarmTextBox.Name = "EMailTabHumidityLowAlarmTextBox";
            this.EMailTabHumidityLowAlarmTextBox.ReadOnly = true;
            this.EMailTabHumidityLowAlarmTextBox.ShortcutsEnabled = false;
            this.EMailTabHumidityLowAlarmTextBox.TabStop = false;
            // 
            // EMailTabExternal4HighAlarmTextBox
            // 
            resources.ApplyResources(this.EMailTabExternal4HighAlarmTextBox, "EMailTabExternal4HighAlarmTextBox");
            this.EMailTabExternal4HighAlarmTextBox.Name = "EMailTabExternal4HighAlarmTextBox";
            this.EMailTabExternal4HighAlarmTextBox.ReadOnly = true;
            this.EMailTabExternal4HighAlarmTextBox.ShortcutsEnabled = false;
            this.EMailTabExternal4HighAlarmTextBox.TabStop = false;
            // 
            // EMailTabExternal2LowAlarmTextBox
            // 
            resources.ApplyResources(this.EMailTabExternal2LowAlarmTextBox, "EMailTabExternal2LowAlarmTextBox");
            this.EMailTabExternal2LowAlarmTextBox.Name = "EMailTabExternal2LowAlarmTextBox";
            this.EMailTabExternal2LowAlarmTextBox.ReadOnly = true;
            this.EMailTabExternal2LowAlarmTextBox.ShortcutsEnabled = false;
            this.EMailTabExternal2LowAlarmTextBox.TabStop = false;
            // 
            // EMailTabExternal3HighAlarmTextBox
            // 
            resources.ApplyResources(this.EMailTabExternal3HighAlarmTextBox, "EMailTabExternal3HighAlarmTextBox");
            this.EMailTabExternal3HighAlarmTextBox.Name = "EMailTabExternal3HighAlarmTextBox";
            this.EMailTabExternal3HighAlarmTextBox.ReadOnly = true;
            this.EMailTabExternal3HighAlarmTextBox.ShortcutsEnabled = false;
            this.EMailTabExternal3HighAlarmTextBox.TabStop = false;
            // 
            // EMailTabExternal3LowAlarmTextBox
            // 
            resources.ApplyResources(this.EMailTabExternal3LowAlarmTextBox, "EMailTabExternal3LowAlarmTextBox");
            this.EMailTabExternal3LowAlarmTextBox.Name = "EMailTabExternal3LowAlarmTextBox";
            this.EMailTabExternal3LowAlarmTextBox.ReadOnly = true;
            this.EMailTabExternal3LowAlarmTextBox.ShortcutsEnabled = false;
            this.EMailTabExternal3LowAlarmTextBox.TabStop = false;
            // 
            // EMailTabExternal2HighAlarmTextBox
            // 
            resources.ApplyResources(this.EMailTabExternal2HighAlarmTextBox, "EMailTabExternal2HighAlarmTextBox");
            this.EMailTabExternal2HighAlarmTextBox.Name = "EMailTabExternal2HighAlarmTextBox";
            this.EMailTabExternal2HighAlarmTextBox.ReadOnly = true;
            this.EMailTabExternal2HighAlarmTextBox.ShortcutsEnabled = false;
            this.EMailTabExternal2HighAlarmTextBox.TabStop = false;
            // 
            // EMailTabExternal4LowAlarmTextBox
            // 
            resources.ApplyResources(this.EMailTabExternal4LowAlarmTextBox, "EMailTabExternal4LowAlarmTextBox");
            this.EMailTabExternal4LowAlarmTextBox.Name = "EMailTabExternal4LowAlarmTextBox";
            this.EMailTabExternal4LowAlarmTextBox.ReadOnly = true;
            this.EMailTabExternal4LowAlarmTextBox.ShortcutsEnabled = false;
            this.EMailTabExternal4LowAlarmTextBox.TabStop = false;
            // 
            // EMailTabHumidityHighAlarmTextBox
            // 
            resources.ApplyResources(this.EMailTabHumidityHighAlarmTextBox, "EMailTabHumidityHighAlarmTextBox");
            this.EMailTabHumidityHighAlarmTextBox.Name = "EMailTabHumidityHighAlarmTextBox";
            this.EMailTabHumidityHighAlarmTextBox.ReadOnly = true;
            this.EMailTabHumidityHighAlarmTextBox.ShortcutsEnabled = false;
            this.EMailTabHumidityHighAlarmTextBox.TabStop = false;
            // 
            // EMailTabExternal1LowAlarmTextBox
            // 
            resources.ApplyResources(this.EMailTabExternal1LowAlarmTextBox, "EMailTabExternal1LowAlarmTextBox");
            this.EMailTabExternal1LowAlarmTextBox.Name = "EMailTabExternal1LowAlarmTextBox";
            this.EMailTabExternal1LowAlarmTextBox.ReadOnly = true;
            this.EMailTabExternal1LowAlarmTextBox.ShortcutsEnabled = false;
            this.EMailTabExternal1LowAlarmTextBox.TabStop = false;
            // 
            // DeviceTreeView
            // 
            this.DeviceTreeView.HideSelection = false;
            resources.ApplyResources(this.DeviceTreeView, "DeviceTreeView");
            this.DeviceTreeView.ImageList = this.DeviceImageList;
            this.DeviceTreeView.Name = "DeviceTreeView";
            this.DeviceTreeView.ShowLines = false;
            this.DeviceTreeView.ShowNodeToolTips = true;
            this.DeviceTreeView.ShowPlusMinus = false;
            this.DeviceTreeView.ShowRootLines = false;
            this.DeviceTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.DeviceTreeView_AfterSelect);
            this.DeviceTreeView.Click += new System.EventHandler(this.DeviceTreeView_Click);
            // 
            // DeviceImageList
            // 
            this.DeviceImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("DeviceImageList.ImageStream")));
            this.DeviceImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.DeviceImageList.Images.SetKeyName(0, "DataNetIcon16x16.ico");
            // 
            // ContactsPage
            // 
            this.ContactsPage.Controls.Add(this.RemoveContactButton);
            this.ContactsPage.Controls.Add(this.EditContactButton);
            this.ContactsPage.Controls.Add(this.AddContactButton);
            this.ContactsPage.Controls.Add(this.ContactsDataGridView);
            resources.ApplyResources(this.ContactsPage, "ContactsPage");
            this.ContactsPage.Name = "ContactsPage";
            this.ContactsPage.UseVisualStyleBackColor = true;
            // 
            // RemoveContactButton
            // 
            resources.ApplyResources(this.RemoveContactButton, "RemoveContactButton");
            this.RemoveContactButton.Name = "RemoveContactButton";
            this.RemoveContactButton.UseVisualStyleBackColor = true;
            this.RemoveContactButton.Click += new System.EventHandler(this.RemoveContactButton_Click);
            // 
            // EditContactButton
            // 
            resources.ApplyResources(this.EditContactButton, "EditContactButton");
            this.EditContactButton.Name = "EditContactButton";
            this.EditContactButton.UseVisualStyleBackColor = true;
            this.EditContactButton.Click += new System.EventHandler(this.EditContactButton_Click);
            // 
            // AddContactButton
            // 
            resources.ApplyResources(this.AddContactButton, "AddContactButton");
            this.AddContactButton.Name = "AddContactButton";
            this.AddContactButton.UseVisualStyleBackColor = true;
            this.AddContactButton.Click += new System.EventHandler(this.AddContactButton_Click);
            // 
            // ContactsDataGridView
            // 
            this.ContactsDataGridView.AllowUserToAddRows = false;
            this.ContactsDataGridView.AllowUserToDeleteRows = false;
            this.ContactsDataGridView.AllowUserToResizeRows = false;
            this.ContactsDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.ContactsDataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.ContactsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.ContactsDataGridView, "ContactsDataGridView");
            this.ContactsDataGridView.MultiSelect = false;
            this.ContactsDataGridView.Name = "ContactsDataGridView";
            this.ContactsDataGridView.ReadOnly = true;
            this.ContactsDataGridView.RowHeadersVisible = false;
            this.ContactsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.ContactsDataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.ContactsDataGridView_CellDoubleClick);
            // 
            // GroupPage
            // 
            this.GroupPage.Controls.Add(this.RemoveGroupButton);
            this.GroupPage.Controls.Add(this.EditGroupButton);
            this.GroupPage.Controls.Add(this.AddGroupButton);
            this.GroupPage.Controls.Add(this.GroupsDataGridView);
            resources.ApplyResources(this.GroupPage, "GroupPage");
            this.GroupPage.Name = "GroupPage";
            this.GroupPage.UseVisualStyleBackColor = true;
            // 
            // RemoveGroupButton
            // 
            resources.ApplyResources(this.RemoveGroupButton, "RemoveGroupButton");
            this.RemoveGroupButton.Name = "RemoveGroupButton";
            this.RemoveGroupButton.UseVisualStyleBackColor = true;
            this.RemoveGroupButton.Click += new System.EventHandler(this.RemoveGroupButton_Click);
            // 
            // EditGroupButton
            // 
            resources.ApplyResources(this.EditGroupButton, "EditGroupButton");
            this.EditGroupButton.Name = "EditGroupButton";
            this.EditGroupButton.UseVisualStyleBackColor = true;
            this.EditGroupButton.Click += new System.EventHandler(this.EditGroupButton_Click);
            // 
            // AddGroupButton
            // 
            resources.ApplyResources(this.AddGroupButton, "AddGroupButton");
            this.AddGroupButton.Name = "AddGroupButton";
            this.AddGroupButton.UseVisualStyleBackColor = true;
            this.AddGroupButton.Click += new System.EventHandler(this.AddGroupButton_Click);
            // 
            // GroupsDataGridView
            // 
            this.GroupsDataGridView.AllowUserToAddRows = false;
            this.GroupsDataGridView.AllowUserToDeleteRows = false;
            this.GroupsDataGridView.AllowUserToResizeColumns = false;
            this.GroupsDataGridView.AllowUserToResizeRows = false;
            this.GroupsDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.GroupsDataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.GroupsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.GroupsDataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            resources.ApplyResources(this.GroupsDataGridView, "GroupsDataGridView");
            this.GroupsDataGridView.MultiSelect = false;
            this.GroupsDataGridView.Name = "GroupsDataGridView";
            this.GroupsDataGridView.ReadOnly = true;
            this.GroupsDataGridView.RowHeadersVisible = false;
            this.GroupsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.GroupsDataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.GroupsDataGridView_CellDoubleClick);
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.CloseButton, "CloseButton");
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // NotificationsSetupForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.NotificationsTabControl);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NotificationsSetupForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NotificationsSetupForm_FormClosing);
            this.Load += new System.EventHandler(this.NotificationsSetupForm_Load);
            this.Controls.SetChildIndex(this.NotificationsTabControl, 0);
            this.Controls.SetChildIndex(this.CloseButton, 0);
            this.NotificationsTabControl.ResumeLayout(false);
            this.NotificationsSetupPage.ResumeLayout(false);
            this.AlarmNotificationTabControl.ResumeLayout(false);
            this.SMSPage.ResumeLayout(false);
            this.SMSPage.PerformLayout();
            this.EMailPage.ResumeLayout(false);
            this.EMailPage.PerformLayout();
            this.ContactsPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ContactsDataGridView)).EndInit();
            this.GroupPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GroupsDataGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
