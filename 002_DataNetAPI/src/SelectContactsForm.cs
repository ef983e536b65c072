/*
 * A dialog that lists every contact from the base settings with a tick box, and every group as
 * well unless ContactsOnly is set. It pre-ticks the entries whose ContactID is already in the
 * given list. On OK it builds a new list from the ticked items and sets ListWasUpdated when the
 * selection changed. The result is left in ContactGroupList for the caller to read after the
 * dialog closes.
 */
using System;
using System.Windows.Forms;
using DataNetBase.Devices;
using DataNetBase;

namespace DataNetAPI
{
    /// <summary>
    /// Lets the user tick the contacts and groups (from the base settings) that go into a list;
    /// contacts only where the list holds single contacts (a device's GSM contacts).
    /// </summary>
    internal class SelectContactsForm : Form
    {
        private CheckedListBox ContactsCheckedListBox = new CheckedListBox();
        internal SList<BaseContactInformation> ContactGroupList;
        internal bool ListWasUpdated = false;

        internal SelectContactsForm(SList<BaseContactInformation> ExistingContactsList, bool ContactsOnly = false)
        {
            ContactGroupList = ExistingContactsList;
            Text = SettingsFile.BaseSettings.GetString("Select Contacts");
            ContactsCheckedListBox.Dock = DockStyle.Fill;
            ContactsCheckedListBox.CheckOnClick = true;
            // Entries are matched by ContactID only, so an existing entry with a different name
            // still ticks its contact.
            foreach (ContactInformation Contact in SettingsFile.BaseSettings.ContactsInfoList)
                ContactsCheckedListBox.Items.Add(new ContactItem(Contact), ExistingContactsList.Exists(c => c.ContactID == Contact.ContactID));
            if (!ContactsOnly)
                foreach (GroupContactsInformation Group in SettingsFile.BaseSettings.GroupContactsInfoList)
                    ContactsCheckedListBox.Items.Add(new ContactItem(Group), ExistingContactsList.Exists(c => c.ContactID == Group.ContactID));
            Button OKButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            OKButton.Click += OKButton_Click;
            Controls.Add(ContactsCheckedListBox);
            Controls.Add(OKButton);
            AcceptButton = OKButton;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            SList<BaseContactInformation> NewList = new SList<BaseContactInformation>();
            foreach (ContactItem Item in ContactsCheckedListBox.CheckedItems)
                NewList.Add(Item.Contact);
            // A change means a different count or a ticked ID missing from the old list: old {1,2}
            // and new {2,1} give false, while old {1,2} and new {1} give true.
            ListWasUpdated = NewList.Count != ContactGroupList.Count || !NewList.TrueForAll(c => ContactGroupList.Exists(o => o.ContactID == c.ContactID));
            // The caller's list itself is not modified; ContactGroupList now points to the new
            // one.
            ContactGroupList = NewList;
        }

        private class ContactItem
        {
            public BaseContactInformation Contact;
            public ContactItem(BaseContactInformation Contact) { this.Contact = Contact; }
            public override string ToString() { return Contact is ContactInformation ? Contact.Name + " " + ((ContactInformation)Contact).PhoneNumber : Contact.GetName; }
        }
    }
}
