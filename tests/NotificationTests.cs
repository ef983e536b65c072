using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DataNetBase.Devices;
using Xunit;
using BaseSettingsFile = DataNetBase.Settings.SettingsFile;

namespace Tests
{
    /// <summary>
    /// The main program with the receiver stand-in on its TCP-to-COM port and the SMTP stand-in where the program's
    /// config points its e-mail account.
    /// </summary>
    public class NotificationFixture : DataNetMainWindowFixture, IDisposable
    {
        internal readonly string MailFolder = Path.Combine(Path.GetTempPath(), "NotificationTests" + Process.GetCurrentProcess().Id);
        readonly TcpListener Smtp;

        public NotificationFixture()
        {
            Smtp = SmtpServer.Server.Start(MailFolder, DataNetR3.Properties.Settings.Default.SMTPPort);
            // The receiver stand-in that MainWindowFixture starts, assigned in the CoolTrak devices form.
            // A fixture that throws is not disposed: its SMTP port is given back for the next one.
            try { if (Device(20001234) == null || Device(20001234).DeviceIconBox == null) AssignReceiver(); }
            catch (Exception) { Smtp.Stop(); throw; }
            Assert.True(DataNetReceiverFixture.WaitFor(() => new uint[] { 30000101, 30000102, 30000103 }.All(sn => Logger(sn) != null && Logger(sn).ReceivedStatus), 60), "the receiver's loggers were not detected");
        }

        internal DataNetAPI.DataNetDevice Logger(uint SerialNumber)
        {
            return BaseSettingsFile.BaseSettings.DeviceInfoList.Get<DataNetAPI.DataNetDevice>().FirstOrDefault(d => d.SerialNumber == SerialNumber);
        }

        internal void Tell(string Line) { MainWindowFixture.Receiver.StandardInput.WriteLine(Line); }

        /// <summary>Runs a step on the UI thread that opens a modal form, and returns the form it opened.</summary>
        internal T Opens<T>(Action Step) where T : Form
        {
            List<Form> Before = W.OnUI(() => Application.OpenForms.Cast<Form>().ToList());
            W.Main.BeginInvoke(Step);
            T Form = null;
            DataNetReceiverFixture.WaitFor(() => (Form = W.OnUI(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => !Before.Contains(f) && f.Visible))) != null, 20);
            Assert.True(Form != null, typeof(T).Name + " did not open; open: " + W.OpenForms());
            return Form;
        }

        internal Form Opens(Action Step) { return Opens<Form>(Step); }

        /// <summary>The e-mail notification setup, opened as the ribbon's E-mail Alarm button does.</summary>
        internal Form EmailNotifications()
        {
            MethodInfo Handler = W.Main.GetType().GetMethod("EmailAlarmNotification", BindingFlags.Instance | BindingFlags.NonPublic);
            return Opens<DataNetR3.NotificationsSetupForm>(() => Handler.Invoke(W.Main, new object[] { null, EventArgs.Empty }));
        }

        /// <summary>Makes a contact on the form's Contacts page, named Name, mailed at name@lab.example.</summary>
        internal void AddContact(Form Setup, string Name)
        {
            Form Contact = Opens<DataNetR3.ContactForm>(() => Click(Setup, "ContactsPage", "AddContactButton"));
            W.OnUI(() => { Find<TextBox>(Contact, "NameTextBox").Text = Name; Find<TextBox>(Contact, "EMailTextBox").Text = Name.ToLower() + "@lab.example"; Find<Button>(Contact, "FormOKButton").PerformClick(); return 0; });
            DataNetReceiverFixture.WaitFor(() => W.OnUI(() => BaseSettingsFile.BaseSettings.ContactsInfoList.Exists(c => c.Name == Name)), 10);
        }

        /// <summary>
        /// Ticks a temperature alarm (High, Low ...) of a logger on the form's setup page and chooses, in the contacts
        /// form that the temperature's contacts button opens, the entries that Recipient takes; returns the logger.
        /// </summary>
        internal GenericLogger Notify(Form Setup, uint SerialNumber, string Alarm, Func<string, bool> Recipient)
        {
            GenericLogger Logger = null;
            Form Choose = Opens<DataNetAPI.SelectContactsForm>(() =>
            {
                Find<TabControl>(Setup, "NotificationsTabControl").SelectedTab = Find<TabPage>(Setup, "NotificationsSetupPage");
                Logger = Select(Setup, SerialNumber);
                Find<CheckBox>(Setup, "EMailTabTemperature" + Alarm + "AlarmCheckBox").Checked = true;
                Find<Button>(Setup, "EMailTabInternalTempContactsButton").PerformClick();
            });
            W.OnUI(() =>
            {
                CheckedListBox Choices = Choose.Controls.OfType<CheckedListBox>().First();
                for (int i = 0; i < Choices.Items.Count; i++) Choices.SetItemChecked(i, Recipient(Choices.Items[i].ToString()));
                Choose.Controls.OfType<Button>().First().PerformClick();
                return 0;
            });
            return Logger;
        }

        internal static T Find<T>(Form Form, string Name) where T : Control { return (T)Form.Controls.Find(Name, true).First(); }

        /// <summary>The program's save at close, and a start that knows no logger (the map without their icons, the link
        /// closed): the start's load of the loggers known from their day files, then the receiver connects and discovery runs.</summary>
        internal void Restart()
        {
            const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
            W.OnUI(() =>
            {
                W.Main.GetType().GetMethod("SaveAllDevicesDataFiles", Private).Invoke(W.Main, null);
                BaseSettingsFile.BaseSettings.TCPToComDeviceList.Sync(new string[0]);
                foreach (DataNetAPI.DataNetDevice d in DataNetAPI.SettingsFile.DataNetAPISettings.DataNetDeviceInfoList) ((DataNetR3.MapView)MapView).RemoveDevice(d);
                DataNetAPI.SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.Clear();
                W.Main.GetType().GetMethod("LoadKnownDevices", Private).Invoke(W.Main, null);
                return 0;
            });
            AssignReceiver();
        }

        /// <summary>Clicks a button on a page of the notification form, as the user does after choosing the page.</summary>
        internal static void Click(Form Form, string Page, string Button)
        {
            Find<TabControl>(Form, "NotificationsTabControl").SelectedTab = Find<TabPage>(Form, Page);
            Find<Button>(Form, Button).PerformClick();
        }

        /// <summary>Selects a logger in the form's tree; returns the logger the form edits.</summary>
        internal static GenericLogger Select(Form Form, uint SerialNumber)
        {
            TreeView Tree = Find<TreeView>(Form, "DeviceTreeView");
            Tree.SelectedNode = Tree.Nodes.Cast<TreeNode>().First(n => ((GenericDevice)n.Tag).SerialNumber == SerialNumber);
            return (GenericLogger)Tree.SelectedNode.Tag;
        }

        public new void Dispose()
        {
            Smtp.Stop();
            Directory.Delete(MailFolder, true);
            base.Dispose();
        }
    }

    public class NotificationTests : IClassFixture<NotificationFixture>
    {
        readonly NotificationFixture N;
        public NotificationTests(NotificationFixture N) { this.N = N; }

        [Fact]
        public void Alarm_mails_a_contact_and_a_groups_members_the_text_built_from_the_alarm()
        {
            Form Setup = N.EmailNotifications();
            // Contacts Ann, Bob and Cy, and the group Night of Bob and Cy, made on the Contacts and Groups pages. Each
            // step waits for the list that the dialog's caller fills once the dialog has closed.
            foreach (string Name in new[] { "Ann", "Bob", "Cy" }) N.AddContact(Setup, Name);
            Form Group = N.Opens<DataNetR3.GroupForm>(() => NotificationFixture.Click(Setup, "GroupPage", "AddGroupButton"));
            N.W.OnUI(() =>
            {
                NotificationFixture.Find<TextBox>(Group, "GroupNameTextBox").Text = "Night";
                CheckedListBox Members = NotificationFixture.Find<CheckedListBox>(Group, "ContactsCheckedListBox");
                for (int i = 0; i < Members.Items.Count; i++) Members.SetItemChecked(i, ((DataNetBase.ContactInformation)Members.Items[i]).Name != "Ann");
                NotificationFixture.Find<Button>(Group, "FormOKButton").PerformClick();
                return 0;
            });
            DataNetReceiverFixture.WaitFor(() => N.W.OnUI(() => BaseSettingsFile.BaseSettings.GroupContactsInfoList.Count) == 1, 10);
            // Logger C: its temperature's High alarm mails Ann and the group.
            GenericLogger C = N.Notify(Setup, 30000103, "High", Name => Name.StartsWith("Ann") || Name.EndsWith("Night"));
            DataNetReceiverFixture.WaitFor(() => N.W.OnUI(() => C.SensorSettingsList[0].EMailNotificationInfo.ContactList.Count) == 2, 10);
            N.W.OnUI(() => { NotificationFixture.Find<Button>(Setup, "CloseButton").PerformClick(); return 0; });

            N.Tell("alarm 30000103");
            string Mail = null;
            Assert.True(DataNetReceiverFixture.WaitFor(() => (Mail = Directory.GetFiles(N.MailFolder, "*.eml").Select(File.ReadAllText).FirstOrDefault()) != null, 60));
            // The body is quoted-printable.
            Mail = Regex.Replace(Mail.Replace("=\r\n", ""), "=([0-9A-F]{2})", m => ((char)Convert.ToByte(m.Groups[1].Value, 16)).ToString());
            foreach (string Name in new[] { "ann", "bob", "cy" }) Assert.Contains("X-Rcpt-To: " + Name + "@lab.example", Mail);
            Assert.Contains(C.SensorInfoList[0].SensorName + " " + BaseSettingsFile.BaseSettings.GetString("MSG108"), Mail);
        }

        [Fact]
        public void Contact_cancelled_after_its_vacation_was_refused_stays_as_it_was()
        {
            Form Setup = N.EmailNotifications();
            string Name;
            try
            {
                N.AddContact(Setup, "Eve");
                DataNetBase.ContactInformation Eve = N.W.OnUI(() => BaseSettingsFile.BaseSettings.ContactsInfoList.First(c => c.Name == "Eve"));
                Form Contact = N.Opens<DataNetR3.ContactForm>(() =>
                {
                    DataGridView Contacts = NotificationFixture.Find<DataGridView>(Setup, "ContactsDataGridView");
                    Contacts.CurrentCell = Contacts.Rows[BaseSettingsFile.BaseSettings.ContactsInfoList.IndexOf(Eve)].Cells[0];
                    NotificationFixture.Click(Setup, "ContactsPage", "EditContactButton");
                });
                // A new name and a vacation that ends before it starts: OK refuses the vacation, and the user cancels.
                Form Refusal = N.Opens(() =>
                {
                    NotificationFixture.Find<TextBox>(Contact, "NameTextBox").Text = "Eva";
                    NotificationFixture.Find<CheckBox>(Contact, "VacationCheckBox").Checked = true;
                    NotificationFixture.Find<DateTimePicker>(Contact, "VacationFromDateTimePicker").Value = DateTime.Today.AddDays(2);
                    NotificationFixture.Find<DateTimePicker>(Contact, "VacationToDateTimePicker").Value = DateTime.Today.AddDays(1);
                    NotificationFixture.Find<Button>(Contact, "FormOKButton").PerformClick();
                });
                N.W.OnUI(() => Refusal.DialogResult = DialogResult.OK);
                N.W.OnUI(() => { NotificationFixture.Find<Button>(Contact, "FormCancelButton").PerformClick(); return 0; });
                Assert.True(DataNetReceiverFixture.WaitFor(() => N.W.OnUI(() => !Application.OpenForms.Cast<Form>().Contains(Contact)), 10));
                Name = Eve.Name;
                N.W.OnUI(() => { NotificationFixture.Click(Setup, "ContactsPage", "RemoveContactButton"); return 0; });
            }
            finally { N.W.OnUI(() => { NotificationFixture.Find<Button>(Setup, "CloseButton").PerformClick(); return 0; }); }
            Assert.Equal("Eve", Name);
        }

        [Fact]
        public void Notification_form_keeps_each_loggers_ticks()
        {
            Form Setup = N.EmailNotifications();
            GenericLogger A = null, B = null;
            N.W.OnUI(() =>
            {
                B = NotificationFixture.Select(Setup, 30000102);
                NotificationFixture.Find<CheckBox>(Setup, "EMailTabTemperatureHighAlarmCheckBox").Checked = true;
                A = NotificationFixture.Select(Setup, 30000101);
                NotificationFixture.Find<Button>(Setup, "CloseButton").PerformClick();
                return 0;
            });
            Assert.True(B.SensorSettingsList[0].EMailNotificationInfo.HighAlarm);
            Assert.False(A.SensorSettingsList[0].EMailNotificationInfo.HighAlarm);
        }

        [Fact]
        public void Restarted_program_keeps_a_set_up_DNL910s_Input_1_samples_on_Input_1()
        {
            // Logger B's samples on Input 1, downloaded and written by the save timer; a setup that leaves B stopped archives them.
            DataNetAPI.DataNetDevice B = N.Logger(30000102);
            N.W.OnUI(() => N.W.Main.GetType().GetMethod("DownloadDeviceData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(N.W.Main, new object[] { B }));
            Assert.True(DataNetReceiverFixture.WaitFor(() => B.SensorInfoList[2].SampleTimeArray.Count > 0 && (B.CommandQueue == null || B.CommandQueue.GetCurrentCommand() == null), 120));
            N.W.OnUI(() => N.W.Main.GetType().GetMethod("SaveAllDevicesDataFiles", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(N.W.Main, null));
            int Sensors = B.SensorInfoList.Count;
            DateTime SetUp = B.LastSetupTime;
            Form Setup = N.Opens<DataNetAPI.SetupForm>(() => N.MenuClick(B, "SetupLoggerToolStripMenuItem"));
            Form Confirm = N.Opens(() => NotificationFixture.Find<Button>(Setup, "SendSetupButton").PerformClick());
            N.W.OnUI(() => Confirm.DialogResult = DialogResult.Yes);
            // The setup is through (as the user waits for it before closing the program).
            Assert.True(DataNetReceiverFixture.WaitFor(() => B.SensorInfoList.Count > Sensors && B.LastSetupTime != SetUp && !B.StatusRun, 60));
            List<DateTime> Times = B.SensorInfoList.Last().SampleTimeArray.ToList();
            N.Restart();
            // The start loads the newest day file, which may hold earlier samples of Input 1 too.
            Assert.Empty(Times.Where(t => t.Date == DateTime.Today).Except(N.Logger(30000102).SensorInfoList[2].SampleTimeArray));
        }

        [Fact]
        public void Restarted_program_knows_its_loggers_again_with_their_ticks_recipients_and_places()
        {
            const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
            MethodInfo Save = N.W.Main.GetType().GetMethod("SaveAllDevicesDataFiles", Private);
            Func<DataNetAPI.DataNetDevice, string> Kept = d => N.W.OnUI(() => string.Join(" ", d.SensorSettingsList[0].EMailNotificationInfo.LowAlarm, string.Join(",", (d.SensorSettingsList[0].EMailNotificationInfo.ContactList ?? new SList<DataNetBase.BaseContactInformation>()).Select(c => c.Name)), d.DeviceIconBox.RelativeX, d.DeviceIconBox.RelativeY));
            // Logger C: its temperature's Low alarm mails Dee.
            Form Setup = N.EmailNotifications();
            N.AddContact(Setup, "Dee");
            DataNetAPI.DataNetDevice C = (DataNetAPI.DataNetDevice)N.Notify(Setup, 30000103, "Low", Name => Name.StartsWith("Dee")), B = N.Logger(30000102);
            N.W.OnUI(() => { NotificationFixture.Find<Button>(Setup, "CloseButton").PerformClick(); return 0; });
            Assert.True(DataNetReceiverFixture.WaitFor(() => Kept(C).StartsWith("True Dee "), 10), Kept(C));
            // Logger B set up stopped in its setup form (the map's Setup item, Send Setup), the program's saves since then
            // (a device's first two passes save it whatever it has), then B dragged on the map.
            DateTime SetUp = B.LastSetupTime;
            Form BSetup = N.Opens<DataNetAPI.SetupForm>(() => N.MenuClick(B, "SetupLoggerToolStripMenuItem"));
            Form Confirm = N.Opens(() => NotificationFixture.Find<Button>(BSetup, "SendSetupButton").PerformClick());
            N.W.OnUI(() => Confirm.DialogResult = DialogResult.Yes);
            Assert.True(DataNetReceiverFixture.WaitFor(() => B.LastSetupTime != SetUp && !B.StatusRun, 60), "B " + (B.StatusRun ? "runs" : "stopped") + ", set up at " + B.LastSetupTime + "; open: " + N.W.OpenForms());
            for (int i = 0; i < 3; i++) N.W.OnUI(() => Save.Invoke(N.W.Main, null));
            string Placed = Kept(B);
            N.Drag(B);
            string[] Before = { Kept(C), Kept(B) };
            Assert.NotEqual(Placed, Before[1]);
            N.Restart();
            Assert.NotSame(C, N.Logger(30000103));
            Assert.Equal(Before, new[] { Kept(N.Logger(30000103)), Kept(N.Logger(30000102)) });
        }
    }
}
