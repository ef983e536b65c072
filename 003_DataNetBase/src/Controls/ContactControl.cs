/*
 * Shows one contact as a row with its name and either its phone number or its email, as chosen by
 * the enum passed at construction. Clicks on the remove icon are handed to the owner through the
 * RemoveContactControl delegate.
 */
namespace DataNetBase.Controls
{
    using System;
    using System.Windows.Forms;

    public partial class ContactControl : UserControl
    {
        internal RemoveContactControlDelegate RemoveContactControl;
        private ContactInformation _ContactInfo;
        private FieldToShowEnum FieldToShow;

        internal ContactControl(ContactInformation ContactInfo, FieldToShowEnum FieldToShow)
        {
            // The labels exist only after InitializeComponent, and FieldToShow must be set before
            // InitializeFields because GetField reads it.
            this.InitializeComponent();
            this.ContactInfo = ContactInfo;
            this.FieldToShow = FieldToShow;
            this.InitializeFields();
        }

        internal ContactInformation ContactInfo
        {
            get { return _ContactInfo; }
            private set { _ContactInfo = value; }
        }

        private void InitializeFields()
        {
            NameLabel.Text = this.ContactInfo.Name;
            FieldLabel.Text = this.GetField();
        }

        private void RemovePic_Click(object sender, EventArgs e)
        {
            // The owner must assign RemoveContactControl before the icon can be clicked; the
            // delegate receives the contact, not the control.
            this.RemoveContactControl.Invoke(this.ContactInfo);
        }

        private string GetField()
        {
            // The chosen field must be non-null, and any value other than SMS or EMail throws.
            switch(this.FieldToShow)
            {
                case FieldToShowEnum.SMS:
                    return this.ContactInfo.PhoneNumber.ToString();
                case FieldToShowEnum.EMail:
                    return this.ContactInfo.Email.ToString();
                default:
                    throw new Exception("Invalid cast to Field Enum type");
            }
        }

        public enum FieldToShowEnum
        {
            SMS,
            EMail 
        }

        private void NameLabel_MouseHover(object sender, EventArgs e)
        {
            // Shows the name text as a tooltip for 3000 ms while hovering.
            this.toolTip.Show(this.NameLabel.Text, this.NameLabel, 3000);
        }
    }
}
