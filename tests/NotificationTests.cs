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
            if (Device(20001234) == null || Device(20001234).DeviceIconBox == null) AssignReceiver();
            DataNetReceiverFixture.WaitFor(() => new uint[] { 30000101, 30000102, 30000103 }.All(sn => Logger(sn) != null && Logger(sn).ReceivedStatus), 60);
        }

        internal DataNetAPI.DataNetDevice Logger(uint SerialNumber)
        {
            return BaseSettingsFile.BaseSettings.DeviceInfoList.Get<DataNetAPI.DataNetDevice>().FirstOrDefault(d => d.SerialNumber == SerialNumber);
        }

        internal void Tell(string Line) { MainWindowFixture.Receiver.StandardInput.WriteLine(Line); }

        /// <summary>Runs a step on the UI thread that opens a modal form, and returns the form it opened.</summary>
        internal Form Opens(Action Step)
        {
            List<Form> Before = W.OnUI(() => Application.OpenForms.Cast<Form>().ToList());
            W.Main.BeginInvoke(Step);
            Form Opened = null;
            DataNetReceiverFixture.WaitFor(() => (Opened = W.OnUI(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => !Before.Contains(f) && f.Visible))) != null, 20);
            return Opened;
        }

        /// <summary>The e-mail notification setup, opened as the ribbon's E-mail Alarm button does.</summary>
        internal Form EmailNotifications()
        {
            MethodInfo Handler = W.Main.GetType().GetMethod("EmailAlarmNotification", BindingFlags.Instance | BindingFlags.NonPublic);
            return Opens(() => Handler.Invoke(W.Main, new object[] { null, EventArgs.Empty }));
        }

        internal static T Find<T>(Form Form, string Name) where T : Control { return (T)Form.Controls.Find(Name, true).First(); }

        internal static void Select(Form Form, uint SerialNumber)
        {
            TreeView Tree = Find<TreeView>(Form, "DeviceTreeView");
            Tree.SelectedNode = Tree.Nodes.Cast<TreeNode>().First(n => ((GenericDevice)n.Tag).SerialNumber == SerialNumber);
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
            // Contacts Ann, Bob and Cy, and the group Night of Bob and Cy, made on the Contacts page.
            foreach (string Name in new[] { "Ann", "Bob", "Cy" })
            {
                Form Contact = N.Opens(() => { NotificationFixture.Find<TabControl>(Setup, "NotificationsTabControl").SelectedTab = NotificationFixture.Find<TabPage>(Setup, "ContactsPage"); NotificationFixture.Find<Button>(Setup, "AddContactButton").PerformClick(); });
                N.W.OnUI(() => { NotificationFixture.Find<TextBox>(Contact, "NameTextBox").Text = Name; NotificationFixture.Find<TextBox>(Contact, "EMailTextBox").Text = Name.ToLower() + "@lab.example"; NotificationFixture.Find<Button>(Contact, "FormOKButton").PerformClick(); return 0; });
            }
            Form Group = N.Opens(() => NotificationFixture.Find<Button>(Setup, "AddGroupButton").PerformClick());
            N.W.OnUI(() =>
            {
                NotificationFixture.Find<TextBox>(Group, "GroupNameTextBox").Text = "Night";
                CheckedListBox Members = NotificationFixture.Find<CheckedListBox>(Group, "ContactsCheckedListBox");
                for (int i = 0; i < Members.Items.Count; i++) Members.SetItemChecked(i, ((DataNetBase.ContactInformation)Members.Items[i]).Name != "Ann");
                NotificationFixture.Find<Button>(Group, "FormOKButton").PerformClick();
                // Logger C: its temperature's High alarm mails Ann and the group.
                NotificationFixture.Find<TabControl>(Setup, "NotificationsTabControl").SelectedTab = NotificationFixture.Find<TabPage>(Setup, "NotificationsSetupPage");
                NotificationFixture.Select(Setup, 30000103);
                NotificationFixture.Find<CheckBox>(Setup, "EMailTabTemperatureHighAlarmCheckBox").Checked = true;
                return 0;
            });
            Form Select = N.Opens(() => NotificationFixture.Find<Button>(Setup, "EMailTabInternalTempContactsButton").PerformClick());
            N.W.OnUI(() =>
            {
                CheckedListBox Choices = (CheckedListBox)Select.Controls.OfType<CheckedListBox>().First();
                for (int i = 0; i < Choices.Items.Count; i++) Choices.SetItemChecked(i, Choices.Items[i].ToString().StartsWith("Ann") || Choices.Items[i].ToString().EndsWith("Night"));
                Select.Controls.OfType<Button>().First().PerformClick();
                NotificationFixture.Find<Button>(Setup, "CloseButton").PerformClick();
                return 0;
            });

            N.Tell("alarm 30000103");
            string Mail = null;
            Assert.True(DataNetReceiverFixture.WaitFor(() => (Mail = Directory.GetFiles(N.MailFolder, "*.eml").Select(File.ReadAllText).FirstOrDefault()) != null, 60));
            // The body is quoted-printable.
            Mail = Regex.Replace(Mail.Replace("=\r\n", ""), "=([0-9A-F]{2})", m => ((char)Convert.ToByte(m.Groups[1].Value, 16)).ToString());
            foreach (string Name in new[] { "ann", "bob", "cy" }) Assert.Contains("X-Rcpt-To: " + Name + "@lab.example", Mail);
            DataNetAPI.DataNetDevice C = N.Logger(30000103);
            Assert.Contains(C.SensorInfoList[0].SensorName + " " + BaseSettingsFile.BaseSettings.GetString("MSG108"), Mail);
        }

        [Fact]
        public void Notification_form_keeps_each_loggers_ticks()
        {
            Form Setup = N.EmailNotifications();
            N.W.OnUI(() =>
            {
                NotificationFixture.Select(Setup, 30000102);
                NotificationFixture.Find<CheckBox>(Setup, "EMailTabTemperatureHighAlarmCheckBox").Checked = true;
                NotificationFixture.Select(Setup, 30000101);
                NotificationFixture.Find<Button>(Setup, "CloseButton").PerformClick();
                return 0;
            });
            Assert.True(N.Logger(30000102).SensorSettingsList[0].EMailNotificationInfo.HighAlarm);
            Assert.False(N.Logger(30000101).SensorSettingsList[0].EMailNotificationInfo.HighAlarm);
        }
    }
}
