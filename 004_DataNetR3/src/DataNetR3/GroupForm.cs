/*
 * Edits a group object handed in by the caller, in place. The constructor keeps a reference and
 * makes sure the group's contact list exists. Load lists every contact from the settings in a
 * checked list, ticks those already in the group and shows the group's name. OK rejects an empty
 * or invalid name, then rebuilds the group's contacts from the ticked items, sets its name and
 * closes with DialogResult.OK, so the caller sees the edits through its own reference. Cancel
 * closes without writing contacts or name.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace DataNetR3
{
    using DataNetBase.Devices;
    using DataNetBase.Forms;

    /// <summary>
    /// Formulario principal de la configuración de grupos
    /// </summary>
    internal class GroupForm : CustomForm
    {
        #region ATRIBUTOS

        /// <summary>
        /// Atributo que permite inicializar los componentes del formulario
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Atributos interrelacionados con la interfaz de la aplicación
        /// </summary>
        private DataNetBase.GroupContactsInformation GroupInfo;
        private System.Windows.Forms.Button FormCancelButton;
        private System.Windows.Forms.Button FormOKButton;
        private System.Windows.Forms.CheckedListBox ContactsCheckedListBox;
        private System.Windows.Forms.Label GroupNameLabel;
        private System.Windows.Forms.TextBox GroupNameTextBox;
        private System.Windows.Forms.Label ContactsListLabel;

        #endregion ATRIBUTOS

        #region MANEJO DE EVENTOS

        /// <summary>
        /// Manejador del evento Load
        /// </summary>
        /// <param name="sender">Control que dispara el evento</param>
        /// <param name="e">Argumentos del evento</param>
        private void GroupForm_Load(object sender, EventArgs e)
        {
            ArrayList temp = new ArrayList();

            // Agrega los contactos a la lista
            foreach (DataNetBase.ContactInformation InfoContact in SettingsFile.BaseSettings.ContactsInfoList)
            {
                temp.Add(InfoContact);
            }

            // The list must be bound here, before the ticking below, because Items is filled from
            // DataSource and IndexOf searches it.
            ContactsCheckedListBox.DataSource = temp;
            ContactsCheckedListBox.DisplayMember = "GetName";

            if (GroupInfo.ContactList != null && GroupInfo.ContactList.Count > 0)
            {
                foreach (DataNetBase.ContactInformation GroupContact in GroupInfo.ContactList)
                {
                    // IndexOf looks for the group's contact among the settings contacts. One not
                    // found gives -1 and is skipped, so it is shown unticked and is dropped from
                    // the group if OK is pressed, since the list is rebuilt only from ticked
                    // items.
                    int index = ContactsCheckedListBox.Items.IndexOf(GroupContact);

                    if (index >= 0)
                    {
                        ContactsCheckedListBox.SetItemChecked(index, true);
                    }
                }
            }

            GroupNameTextBox.Text = GroupInfo.Name;
        }

        /// <summary>
        /// Metodo que se encarga de actualizar el grupo con los cambios realizados
        /// </summary>
        private void UpdateContactLists()
        {
            // Clearing and refilling replaces the group's list with exactly the ticked contacts;
            // it relies on the constructor having created the list when it was null.
            GroupInfo.ContactList.Clear();

            foreach (DataNetBase.ContactInformation InfoContact in ContactsCheckedListBox.CheckedItems)
            {
                GroupInfo.ContactList.Add(InfoContact);
            }

            GroupInfo.Name = GroupNameTextBox.Text;
        }

        /// <summary>
        /// Manejador del evento Click del botón OK
        /// </summary>
        /// <param name="sender">Control que dispara el evento</param>
        /// <param name="e">Argumentos del evento</param>
        private void FormOKButton_Click(object sender, EventArgs e)
        {
            if (GroupNameTextBox.Text.Equals(""))
            {
                MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG654"), SettingsFile.BaseSettings.ProductName);
                return;
            }

            // A name that fails validation keeps the dialog open. Nothing has been written to the
            // group yet, because UpdateContactLists runs only after both checks pass.
            if (!AuxiliaryLibrary.Tools.Validation.ValidateString(GroupNameTextBox.Text))
            {
                return;
            }

            UpdateContactLists();

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Manejador del evento KeyPress
        /// </summary>
        /// <param name="sender">Control que dispara el evento</param>
        /// <param name="e">Argumentos del evento</param>
        private void ValidateKeyPress(object sender, KeyPressEventArgs e)
        {
            if (!AuxiliaryLibrary.Tools.Validation.ValidateKey((byte)e.KeyChar))
            {
                // Marking the event handled stops the rejected character from being entered in the
                // name box.
                e.Handled = true;
                MessageBox.Show("'" + e.KeyChar.ToString() + "': " + SettingsFile.BaseSettings.GetString("MSG414"), SettingsFile.BaseSettings.ProductName);
            }
        }

        #endregion MANEJO DE EVENTOS

        #region INICIALIZACION DE FORMULARIO

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public GroupForm(DataNetBase.GroupContactsInformation GroupInfo)
        {
            this.GroupInfo = GroupInfo;

            // A null list is replaced by an empty one so Load and UpdateContactLists can use it
            // without further checks; this is the only change made to the group before OK.
            if (GroupInfo.ContactList == null)
            {
                GroupInfo.ContactList = new SList<DataNetBase.ContactInformation>();
            }

            InitializeComponent();
            Icon = SettingsFile.BaseSettings.GetIcon();
            ApplyCustomForm(this);
        }

        /// <summary>
        /// Limpia los recursos que se estén usando
        /// </summary>
        /// <param name="disposing">true si los componentes administrados se deben eliminar; false en caso contrario, false para liberar solo los recursos no administrados</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // Libera los componentes
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Método necesario para admitir el Diseñador, no se puede modificar 
        /// el contenido del método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupForm));
            this.FormCancelButton = new System.Windows.Forms.Button();
            this.FormOKButton = new System.Windows.Forms.Button();
            this.ContactsCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.GroupNameLabel = new System.Windows.Forms.Label();
            this.GroupNameTextBox = new System.Windows.Forms.TextBox();
            this.ContactsListLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // FormCancelButton
            // 
            this.FormCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.FormCancelButton, "FormCancelButton");
            this.FormCancelButton.Name = "FormCancelButton";
            this.FormCancelButton.UseVisualStyleBackColor = true;
            // 
            // FormOKButton
            // 
            resources.ApplyResources(this.FormOKButton, "FormOKButton");
            this.FormOKButton.Name = "FormOKButton";
            this.FormOKButton.UseVisualStyleBackColor = true;
            this.FormOKButton.Click += new System.EventHandler(this.FormOKButton_Click);
            // 
            // ContactsCheckedListBox
            // 
            this.ContactsCheckedListBox.FormattingEnabled = true;
            resources.ApplyResources(this.ContactsCheckedListBox, "ContactsCheckedListBox");
            this.ContactsCheckedListBox.Name = "ContactsCheckedListBox";
            // 
            // GroupNameLabel
            // 
            resources.ApplyResources(this.GroupNameLabel, "GroupNameLabel");
            this.GroupNameLabel.Name = "GroupNameLabel";
            // 
            // GroupNameTextBox
            // 
            resources.ApplyResources(this.GroupNameTextBox, "GroupNameTextBox");
            this.GroupNameTextBox.Name = "GroupNameTextBox";
            this.GroupNameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValidateKeyPress);
            // 
            // ContactsListLabel
            // 
            resources.ApplyResources(this.ContactsListLabel, "ContactsListLabel");
            this.ContactsListLabel.Name = "ContactsListLabel";
            // 
            // GroupForm
            // 
            this.AcceptButton = this.FormOKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.FormCancelButton;
            this.Controls.Add(this.ContactsListLabel);
            this.Controls.Add(this.GroupNameTextBox);
            this.Controls.Add(this.GroupNameLabel);
            this.Controls.Add(this.FormCancelButton);
            this.Controls.Add(this.FormOKButton);
            this.Controls.Add(this.ContactsCheckedListBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GroupForm";
            this.Load += new System.EventHandler(this.GroupForm_Load);
            this.Controls.SetChildIndex(this.ContactsCheckedListBox, 0);
            this.Controls.SetChildIndex(this.FormOKButton, 0);
            this.Controls.SetChildIndex(this.FormCancelButton, 0);
            this.Controls.SetChildIndex(this.GroupNameLabel, 0);
            this.Controls.SetChildIndex(this.GroupNameTextBox, 0);
            this.Controls.SetChildIndex(this.ContactsListLabel, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion INICIALIZACION DE FORMULARIO
    }
}
