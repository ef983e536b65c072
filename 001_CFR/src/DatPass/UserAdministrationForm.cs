using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using CFR;
using CFR.Resources.Strings;
using System.Data;
using System.Data.Odbc;

namespace DatPass
{
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal partial class UserAdministrationForm : Form
    {
        //
        // Private Members
        //
        private CFRDataBase CFRDB;
        private DataTable UsersTable = null;
        private OdbcDataAdapter UsersTableDataAdapter = null;
        private DataRow UserDataRow;
        private List<UserGroupStruct> UserGroupList;

        //
        // CONSTRUCTOR
        //
        public UserAdministrationForm()
        {
            CFRDB = CFRSettingsFile.CFRDB;

            InitializeComponent();
            this.Icon = CFRSettingsFile.SoftwareIcon;
        }

        ///// <summary>
        ///// Update the User's List on the the main page
        ///// </summary>
        private void UpdateUserList()
        {
            // The list is rebuilt from the database on every call. Subitem 1 holds the user name
            // and subitem 2 the group name; the first column is left for the state icon.
            UsersListView.Items.Clear();

            UserGroupList = CFRDB.GetUserGroupTable();

            if (UserGroupList != null)
            {
                ListViewItem ListViewItemItem;

                foreach (UserGroupStruct UserGroupItem in UserGroupList)
                {
                    ListViewItemItem = new ListViewItem();
                    ListViewItem.ListViewSubItem colItem1 = ListViewItemItem.SubItems.Add(UserGroupItem.UserName);
                    ListViewItem.ListViewSubItem colItem2 = ListViewItemItem.SubItems.Add(UserGroupItem.GroupName);

                    if (UserGroupItem.UserIsActive)
                    {
                        // State image 0 is "UserActive" and image 1 is "UserInactive" in the
                        // designer image list.
                        ListViewItemItem.StateImageIndex = 0;
                    }
                    else
                    {
                        ListViewItemItem.StateImageIndex = 1;
                    }

                    UsersListView.Items.Add(ListViewItemItem);
                }
                // FullRowSelect lets a click on any column select the user.
                UsersListView.FullRowSelect = true;
            }

        }
        
        



        private void UserAdministrationForm_Load(object sender, EventArgs e)
        {
            LoadUsersTable();
            UpdateUserList();
        }

        /// <summary>
        /// This handler is also called directly after a toggle, to refresh the button caption. When
        /// nothing is selected, SelectedItems[0] throws and the buttons keep their last state.
        /// </summary>
        private void UsersListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            int ListIndex;

            try
            {
                // Admin is highlighted, don't allow the user to deactivate admins, but let them edit their own password
                if (UsersListView.SelectedItems[0].SubItems[2].Text == "Administrator")
                {
                    // For an administrator row, Properties and Renew Password are enabled only for
                    // the logged-in user's own row. The next line keeps Deactivate off regardless.
                    PropertiesButton.Enabled = DeactivateButton.Enabled = RenewPasswordButton.Enabled = (CFRDB.UsersName == UsersListView.SelectedItems[0].SubItems[1].Text);
                    DeactivateButton.Enabled = false;
                }

                // Test that the currently selected item is not currently active.   if it is inactive, then buttons can be enable to manage it
                // so that it can be made active again.
                else if (UserGroupList != null)
                {
                    // Lambda function type anonymous function
                    ListIndex = UserGroupList.FindIndex(delegate(UserGroupStruct UserGroupItem)
                        {
                            return (UserGroupItem.UserName == UsersListView.SelectedItems[0].SubItems[1].Text);
                        }
                    );
                    // The user is matched by name against the cached list. A name not in that list
                    // disables every per-user action.
                    if (ListIndex >= 0)
                    {
                        if (UserGroupList[ListIndex].UserIsActive)
                        {
                            DeactivateButton.Text = CFRSettingsFile.DatPassSettings.GetString(Strings.DeactivateLabel);
                        }
                        else
                        {
                            DeactivateButton.Text = CFRSettingsFile.DatPassSettings.GetString(Strings.ActivateLabel);
                        }

                        // The Deactivate caption names the action a click will perform, not the
                        // current state.
                        PropertiesButton.Enabled = DeactivateButton.Enabled = RenewPasswordButton.Enabled = true;
                    }
                    else
                    {
                        PropertiesButton.Enabled = DeactivateButton.Enabled = RenewPasswordButton.Enabled = false;
                    }
                }
                else
                    PropertiesButton.Enabled = DeactivateButton.Enabled = RenewPasswordButton.Enabled = false;
            }
            catch(Exception ex)
            {
                Console.Write(ex.Message);
            }
        }

        /// <summary>
        /// The audit entry is written only when the dialog reports OK.
        /// </summary>
        private void AddUserButton_Click(object sender, EventArgs e)
        {
            UserPropertiesForm UserPropertiesDialog = new UserPropertiesForm(null);

            if (UserPropertiesDialog.ShowDialog() == DialogResult.OK)
            {
                // Successfully added ... update the user list.
                CFRDB.AddActionToDataBase(DataBaseActions.ActionAddUser, "", -1, "", "Username:" + UserPropertiesDialog.NewUserNameString);
                // The ListView and the DataTable are refreshed, and buttons are disabled because
                // the selection no longer matches the rebuilt list.
                UpdateUserList();
                LoadUsersTable();
                PropertiesButton.Enabled = DeactivateButton.Enabled = RenewPasswordButton.Enabled = false;
            }
        }

        /// <summary>
        /// The selected user name is passed to the dialog, so a row must be selected before this
        /// button is enabled.
        /// </summary>
        private void PropertiesButton_Click(object sender, EventArgs e)
        {
            // Just as an efficiency measure pass in the username so that another CFRDB query doesn't have to take place
            // to get the same information on the next form in.
            if (UsersListView.SelectedItems.Count == 0)
                return;
            UserPropertiesForm AdministratePropertiesDialog = new UserPropertiesForm(UsersListView.SelectedItems[0].SubItems[1].Text);

            if (AdministratePropertiesDialog.ShowDialog() == DialogResult.OK)
            {
                bool StatusAddedAction = CFRDB.AddActionToDataBase(DataBaseActions.ActionChangeUserProperties, "", -1, "", "Username:" + UsersListView.SelectedItems[0].SubItems[1].Text);
                UpdateUserList();
                LoadUsersTable();
                PropertiesButton.Enabled = DeactivateButton.Enabled = RenewPasswordButton.Enabled = false;
            }
        }

        //
        // Since this button is changeing the state of the UserIsActive Flag, this button needs to change the text
        // on the button depending on the state that it WILL change to, i.e. if user is inactive, the button should
        // read Activate and vice versa.  Think of it as an additional label in addition to the Icons that read
        // inactive/active 
        //
        private void DeactivateButton_Click(object sender, EventArgs e)
        {
            // FindUser sets UserDataRow. If the user is missing from UsersTable, no change is made
            // and no audit entry is written.
            if (UsersListView.SelectedItems.Count == 0)
                return;
            FindUser(UsersListView.SelectedItems[0].SubItems[1].Text);
            if (UserDataRow != null)
            {
                // Toggle State
                UserDataRow["UserIsActive"] = !(bool)(UserDataRow["UserIsActive"]);

                // The command builder derives the UPDATE from the single-table SELECT in
                // LoadUsersTable. That SELECT must keep a key column for GetUpdateCommand to
                // succeed.
                OdbcCommandBuilder Builder = new OdbcCommandBuilder(UsersTableDataAdapter);
                UsersTableDataAdapter.UpdateCommand = Builder.GetUpdateCommand();
                int update_row_count = UsersTableDataAdapter.Update(UsersTable);

                // The audit action is chosen from the state after the toggle, so activation and
                // deactivation are logged correctly.
                if ((bool)(UserDataRow["UserIsActive"]))
                {
                    bool StatusAddedAction = CFRDB.AddActionToDataBase(DataBaseActions.ActionActivateUser, "", -1, "", "Username:" + UsersListView.SelectedItems[0].SubItems[1].Text);
                }
                else
                {
                    bool StatusAddedAction = CFRDB.AddActionToDataBase(DataBaseActions.ActionDeactivateUser, "", -1, "", "Username:" + UsersListView.SelectedItems[0].SubItems[1].Text);
                }

                UpdateUserList();
                LoadUsersTable();
                PropertiesButton.Enabled = DeactivateButton.Enabled = RenewPasswordButton.Enabled = false;
                // This re-evaluates the selection to restore the buttons and the caption.
                UsersListView_SelectedIndexChanged(this, new EventArgs());
            }
        }

        private void RenewPasswordButton_Click(object sender, EventArgs e)
        {
            // A reset writes an empty password to the database before the message is shown. The
            // shown value is read back from the row.
            if (UsersListView.SelectedItems.Count == 0)
                return;
            FindUser(UsersListView.SelectedItems[0].SubItems[1].Text);
            if (UserDataRow != null)
            {
                // Reset the password to be blank
                UserDataRow["Password"] = "";
                OdbcCommandBuilder Builder = new OdbcCommandBuilder(UsersTableDataAdapter);
                UsersTableDataAdapter.UpdateCommand = Builder.GetUpdateCommand();
                int update_row_count = UsersTableDataAdapter.Update(UsersTable);

                string NewPasswordString = UserDataRow["Password"].ToString();
                DialogResult DR = MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString(Strings.NewTempPassword) + " " + NewPasswordString + " " + CFRSettingsFile.DatPassSettings.GetString(Strings.NewTempPasswordQuotes));
            }
        }


        //
        // DESCRIPTION
        //
        //          Use this mtheod to discover the latest list of UserPasswords
        //
        private void LoadUsersTable()
        {
            //
            //  TRY to instantiate the user password table, if this is unsuccessful
            //  return a valid object.
            //
            try
            {
                // The adapter and table are built once and refilled on later calls. Clear is
                // needed first, or Fill would append rows again.
                if (UsersTableDataAdapter != null && UsersTable != null)
                {
                    UsersTable.Clear();
                    UsersTableDataAdapter.Fill(UsersTable);
                }
                else
                {
                    string CommandSelectString =
                        "SELECT UserName, Password, UserIsActive, PasswordExpirationInDays, PasswordLastExpired " +
                        " FROM Users ";

                    // The SELECT text is set twice, through the constructor and through this
                    // command; both use the same string and connection.
                    OdbcCommand OdbcCommandObject = new OdbcCommand(CommandSelectString, CFRDB.DataBaseConnection);

                    // Errors are swallowed. On failure UsersTable may stay null, and FindUser then
                    // leaves UserDataRow null.
                    UsersTableDataAdapter = new OdbcDataAdapter(CommandSelectString, CFRDB.DataBaseConnection);
                    UsersTableDataAdapter.SelectCommand = OdbcCommandObject;

                    UsersTable = new DataTable();
                    int RowsReturned = UsersTableDataAdapter.Fill(UsersTable);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Doubling single quotes keeps the name inside the filter literal, so O'Neil becomes
        /// O''Neil. An exact match is tried first. LIKE is tried next, so names containing * or %
        /// can match other users, and the first match wins.
        /// </summary>
        private void FindUser(string SearchedUserName)
        {
            try
            {
                //
                // Set the expected value to nothing to describe positional informatio later, if this fails then there can be no
                // associated password
                UserDataRow = null;

                // Quotes in the user name must not end the filter literal
                string EscapedUserName = (SearchedUserName ?? "").Replace("'", "''");

                // always prefer return valuesthat are an exact match for username
                DataRow[] findRows;

                findRows = UsersTable.Select("UserName = \'" + EscapedUserName + "\'");
                if (findRows == null || findRows.Length < 1)
                {
                    findRows = UsersTable.Select("UserName LIKE \'" + EscapedUserName + "\'");
                }

                //
                // CFR SecurityCheck:  Activities in CFR (CopyRoutings, CopyBatches, CreateBatch) need 
                // to be  check for a null value in the returned object
                if (findRows != null && findRows.Length > 0)
                    UserDataRow = findRows[0];
            }
            catch (Exception)
            {
            }
        }

        //
        // Overridding automatically injected code for the Dispose method, because Garbage Collection 
        // is not always sufficient to free resources.  Use this method to explicitly free resources.
        //
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ( components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void CloseFormButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The adapter and table are released on close. A later LoadUsersTable would rebuild them
        /// from scratch.
        /// </summary>
        private void UserAdministrationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Don't worry about Lost updates, this is a backround thread and all data
                // changes should have been written to the database by now.
                if (UsersTableDataAdapter != null)
                {
                    UsersTableDataAdapter.Dispose();
                    UsersTableDataAdapter = null;
                }

                if (UsersTable != null)
                {
                    UsersTable.Clear();
                    UsersTable.Dispose();
                    UsersTable = null;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, CFRSettingsFile.ProductName);
            }
        }
    }
}
