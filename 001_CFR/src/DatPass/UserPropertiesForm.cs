/*
 * A dialog that edits an existing user's account limits and group, or creates a new user row,
 * working on the Users and Groups tables through ODBC data adapters. On Load it fills the Users
 * table and looks up the user, then fills the group list, the inactivity timeout and the text
 * boxes, either from that row or from the DatPass defaults. That order matters because the later
 * steps read the UserDataRow that FindUser sets. The Leave handlers parse the text boxes into
 * integer fields, and OK checks those fields, then inserts a new row or writes back a changed one
 * through a command builder. Closing the form disposes the adapters and tables.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Windows.Forms;

namespace DatPass
{
    //this form is used to view or edit a user attribute and to add a new user
    [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal partial class UserPropertiesForm : Form
    {
        /// <summary>
        /// Shared database object taken from the settings; its connection is used by both data
        /// adapters.
        /// </summary>
        private CFR.CFRDataBase CFRDB;
        /// <summary>
        /// The whole Users table, filled once on Load and written back from OK through its adapter.
        /// </summary>
        private DataTable UsersTable;
        /// <summary>
        /// Kept as a field because OK builds its update commands from this adapter's select query.
        /// </summary>
        private OdbcDataAdapter UsersTableDataAdapter;
        /// <summary>
        /// The row of the user being shown, or null when none matches; FindUser clears it before
        /// each search.
        /// </summary>
        private DataRow UserDataRow;

        /// <summary>
        /// The Groups table is only read here, to fill the combo box and to turn a selected group
        /// name into its numeric Group value.
        /// </summary>
        private DataTable GroupTable;
        private OdbcDataAdapter GroupTableDataAdapter;

        //properties
        private string UserName;
        private bool AddNewUser; //if true then this is a new user else edit an existing user
        /// <summary>
        /// Working values set by InitFields, replaced by the Leave handlers and checked and saved
        /// by OK.
        /// </summary>
        private int UserIDMinimumLength;
        private int PasswordMinimumLength;
        private int PasswordExpirationTime;

        /// <summary>
        /// Holds the name as typed, without the "#" that the saved UserName and UserID columns get.
        /// </summary>
        internal string NewUserNameString = ""; //string with the new User Name when adding a new user

        /// <summary>
        /// A null UserName puts the form in add mode. The icon is set after InitializeComponent, so
        /// any icon applied there from the form resources is overridden.
        /// </summary>
        public UserPropertiesForm(string UserName)
        {
            CFRDB = CFR.CFRSettingsFile.CFRDB;

            AddNewUser = (UserName == null);
            this.UserName = UserName;

            InitializeComponent();

            Icon = CFR.CFRSettingsFile.SoftwareIcon;
        } //end UserPropertiesForm constructor

        /// <summary>
        /// Each step after FindUser reads UserDataRow, so the Users table must be loaded and
        /// searched first.
        /// </summary>
        private void UserPropertiesForm_Load(object sender, EventArgs e)
        {
            LoadUsersTable();
            FindUser(UserName);
            InitGroupComboBox();
            InitInactivityTimeoutList();
            InitFields();
            DisableGroupChangeForAdmins();
        } //end UserPropertiesForm_Load

        /// <summary>
        /// In add mode, or when no row was found, UserDataRow is null and the group stays
        /// selectable. A row whose Group is 1 keeps the combo box disabled.
        /// </summary>
        private void DisableGroupChangeForAdmins()
        {
            //disable the group change for the Admin user
            GroupComboBox.Enabled = (UserDataRow == null) || ((int)UserDataRow["Group"] != 1);
        } //end DisableGroupChangeForAdmins

        /// <summary>
        /// If the form is in add mode or no row matched, the user name box stays empty and editable
        /// and the limits come from the DatPass defaults. Otherwise the stored name and the row's
        /// limits are shown.
        /// </summary>
        private void InitFields()
        {
            //fill in with the User Data

            if ((AddNewUser) || (UserDataRow == null))
            {
                //a new user
                UserNameTextBox.Enabled = true; //allow to edit
                UserIDMinimumLength = CFR.CFRSettingsFile.DatPassSettings.UserIDMinimumLength;
                PasswordMinimumLength = CFR.CFRSettingsFile.DatPassSettings.PasswordMinimumLength;
                PasswordExpirationTime = CFR.CFRSettingsFile.DatPassSettings.PasswordExpirationTime;
            }
            else
            {
                //existing user
                UserNameTextBox.Enabled = false; //limit editing
                UserNameTextBox.Text = UserName;
                UserIDMinimumLength = (int)UserDataRow["UserIDMinimumLength"];
                PasswordMinimumLength = (int)UserDataRow["PasswordMinimumLength"];
                PasswordExpirationTime = (int)UserDataRow["PasswordExpirationTime"];
            }

            //common properties
            UserIDMinLengthTextBox.Text = UserIDMinimumLength.ToString();
            PasswordMinLengthTextBox.Text = PasswordMinimumLength.ToString();
            PasswordExpirationTimeTextBox.Text = PasswordExpirationTime.ToString();
        } //end InitFields

        /// <summary>
        /// The first call builds the adapter and table. A later call clears the table and refills
        /// it through the same adapter. Any exception is swallowed, so UsersTable can stay null,
        /// and FindUser's own catch then leaves UserDataRow null.
        /// </summary>
        private void LoadUsersTable()
        {
            try
            {
                //try to clear before load
                if ((UsersTableDataAdapter != null) && (UsersTable != null))
                {
                    UsersTable.Clear();
                    int rows = UsersTableDataAdapter.Fill(UsersTable);
                }
                else
                {
                    string SelectQuery = "Select * from Users";
                    OdbcCommand SelectCommand = new OdbcCommand(SelectQuery, CFRDB.DataBaseConnection);
                    // The adapter is built from the same query, and its SelectCommand is then
                    // replaced by an equivalent command on the same connection.
                    UsersTableDataAdapter = new OdbcDataAdapter(SelectQuery, CFRDB.DataBaseConnection);
                    UsersTableDataAdapter.SelectCommand = SelectCommand;
                    UsersTable = new DataTable();
                    int rows = UsersTableDataAdapter.Fill(UsersTable);
                }
            }
            catch (Exception)
            {
                //no table
            }
        } //end LoadUserTable

        /// <summary>
        /// Fills the Groups table the same way LoadUsersTable does, then adds each GroupName to the
        /// combo box in table order. The entry whose Group matches the user's Group is selected.
        /// For example, with Group values 1, 2 and 3 and a user in Group 2, index 1 is selected.
        /// </summary>
        private void InitGroupComboBox()
        {
            try
            {
                //try to clear before load
                if ((GroupTableDataAdapter != null) && (GroupTable != null))
                {
                    GroupTable.Clear();
                    int rows = GroupTableDataAdapter.Fill(GroupTable);
                }
                else
                {
                    string SelectQuery = "Select * from Groups";
                    OdbcCommand SelectCommand = new OdbcCommand(SelectQuery, CFRDB.DataBaseConnection);
                    GroupTableDataAdapter = new OdbcDataAdapter(SelectQuery, CFRDB.DataBaseConnection);
                    GroupTableDataAdapter.SelectCommand = SelectCommand;
                    GroupTable = new DataTable();
                    int rows = GroupTableDataAdapter.Fill(GroupTable);
                }

                // With no user row the value stays -1, the GroupID > 0 test fails and nothing is
                // selected, so OK asks for a group.
                int GroupID = -1;
                if (UserDataRow != null)
                {
                    GroupID = (int)UserDataRow["Group"];
                }

                DataRow GroupDataRow;
                foreach (DataRow GroupDataRow_loopVariable in GroupTable.Rows)
                {
                    GroupDataRow = GroupDataRow_loopVariable;
                    int i = GroupComboBox.Items.Add((string)GroupDataRow["GroupName"]);
                    if (GroupID > 0)
                    {
                        if ((int)GroupDataRow["Group"] == GroupID)
                            GroupComboBox.SelectedIndex = (GroupComboBox.Items.Count - 1);
                    }
                }
            }
            catch (Exception)
            {
            }
        } //end InitGroupComboBox

        /// <summary>
        /// Single quotes are doubled for the DataTable.Select expression, and a null name becomes
        /// "". The exact UserID is tried first, then the "#"-prefixed form. For example, O'Neil
        /// becomes O''Neil and is searched as 'O''Neil', then as '#O''Neil'. Only the first match
        /// is kept.
        /// </summary>
        private void FindUser(string SearchedUserName)
        {
            try
            {
                UserDataRow = null;
                string EscapedUserName = (SearchedUserName ?? "").Replace("'", "''");
                DataRow[] FilteredRows;
                FilteredRows = UsersTable.Select("UserID = '" + EscapedUserName + "'");
                if ((FilteredRows == null) || (FilteredRows.Length < 1))
                    FilteredRows = UsersTable.Select("UserID = '" + "#" + EscapedUserName + "'");

                if ((FilteredRows != null) && (FilteredRows.Length > 0))
                {
                    UserDataRow = FilteredRows[0];
                }
            }
            catch (Exception)
            {
            }
        } //end FindUser

        /// <summary>
        /// Returns the numeric Group value of the first row whose GroupName matches, not the combo
        /// box index. It returns -1 when no row matches or the Select throws.
        /// </summary>
        private int GetGroupIndex(string GroupName)
        {
            try
            {
                DataRow[] FilteredRows;
                FilteredRows = GroupTable.Select("GroupName = '" + GroupName + "'");
                if ((FilteredRows != null))
                {
                    if (FilteredRows.Length > 0)
                    {
                        return (int)FilteredRows[0]["Group"];
                    }
                }
            }
            catch (Exception)
            {
            }
            return -1; //not found
        } //end GetGroupIndex

        /// <summary>
        /// A stored row value overrides the default. Minutes map to list positions as 0→0, 5→1,
        /// 15→2, 30→3 and 60→4. Any other value shows position 1, so a stored 20 appears as 5
        /// minutes.
        /// </summary>
        private void InitInactivityTimeoutList()
        {
            int InactivityTimeoutCodeNumber = CFR.CFRSettingsFile.DatPassSettings.InactivityTimeOutInMinutes;
            if (UserDataRow != null)
                InactivityTimeoutCodeNumber = (int)UserDataRow["InactivityTimeOutInMinutes"];

            //show the list item of the number value of the InactivityTimeoutCodeNumber
            switch (InactivityTimeoutCodeNumber)
            {
                case 0:
                    InactivityTimeoutComboBox.SelectedIndex = 0;
                    return;

                case 5:
                    InactivityTimeoutComboBox.SelectedIndex = 1;
                    return;

                case 15:
                    InactivityTimeoutComboBox.SelectedIndex = 2;
                    return;

                case 30:
                    InactivityTimeoutComboBox.SelectedIndex = 3;
                    return;

                case 60:
                    InactivityTimeoutComboBox.SelectedIndex = 4;
                    return;

                // Because of this fallback, a stored 20 that reaches OK compares as changed and is
                // saved as 5.
                default: //default is 5 minutes
                    InactivityTimeoutComboBox.SelectedIndex = 1;
                    return;
            }
        } //end InitInactivityTimeoutList

        /// <summary>
        /// The inverse of InitInactivityTimeoutList, turning a list position into minutes. A
        /// position of -1, meaning no selection, or any out-of-range position gives 5.
        /// </summary>
        private int GetInactivityTimeOutInMinutes(int InactivityTimeOutCode)
        {
            int InactivityTimeOutInMinutes;
            switch (InactivityTimeOutCode)
            {
                case 0:
                    InactivityTimeOutInMinutes = 0;
                    break;

                case 1:
                    InactivityTimeOutInMinutes = 5;
                    break;

                case 2:
                    InactivityTimeOutInMinutes = 15;
                    break;

                case 3:
                    InactivityTimeOutInMinutes = 30;
                    break;

                case 4:
                    InactivityTimeOutInMinutes = 60;
                    break;

                default: //default is 5 minutes
                    InactivityTimeOutInMinutes = 5;
                    break;
            }
            return InactivityTimeOutInMinutes;
        } //end GetInactivityTimeOutInMinutes

        /// <summary>
        /// Closes without writing anything, and the caller sees DialogResult.Cancel.
        /// </summary>
        private void CancelFormButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }//end CancelFormButton

        /// <summary>
        /// Only trims when focus leaves the box. For example, a 40-character name keeps its first
        /// 32 characters and a notice is shown.
        /// </summary>
        private void UserNameTextBox_Leave(object sender, EventArgs e)
        {
            //Limit MAx Length to 32
            if (UserNameTextBox.Text.Length > 32)
            {
                UserNameTextBox.Text = UserNameTextBox.Text.Substring(0, 32);
                DialogResult ThisDialogResult = MessageBox.Show(CFR.CFRSettingsFile.DatPassSettings.GetString("Maximum Length is 32 characters. The name will be resized."), CFR.CFRSettingsFile.ProductName);
            }
        } //end UserNameTextBox_Leave

        /// <summary>
        /// Disposes and nulls both adapters and tables. An exception only shows a message, and the
        /// close still goes ahead because e.Cancel is never set. The caption here uses the Form's
        /// own ProductName property.
        /// </summary>
        private void UserPropertiesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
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

                if (GroupTableDataAdapter != null)
                {
                    GroupTableDataAdapter.Dispose();
                    GroupTableDataAdapter = null;
                }
                if (GroupTable != null)
                {
                    GroupTable.Clear();
                    GroupTable.Dispose();
                    GroupTable = null;
                }
            }
            catch (Exception ex)
            {
                DialogResult ThisResult = MessageBox.Show(ex.Message, ProductName);
            }
        } //end UserPropertiesForm_FormClosing

        /// <summary>
        /// Empty text keeps the previous value. Text that fails int.Parse shows a message and also
        /// keeps it. The finally block always rewrites the box with the result, so the box and the
        /// field agree. For example, with a previous value of 8, "abc" resets the box to "8" and
        /// returns 8, while "12" returns 12.
        /// </summary>
        private int UpdateTextBoxValue(TextBox myTextBox, int Value)
        {
            try
            {
                if (myTextBox.Text != "")
                {
                    Value = int.Parse(myTextBox.Text);
                }
            }
            catch //error parsing to integer
            {
                DialogResult ThisResult = MessageBox.Show(CFR.CFRSettingsFile.DatPassSettings.GetString("The value must be an integer."), CFR.CFRSettingsFile.ProductName);
            }
            finally
            {
                myTextBox.Text = Value.ToString();
            }
            return Value;
        } //end UpdateTextBoxValue

        #region EditingHandlingEvents

        /// <summary>
        /// Checks run in this order and stop at the first failure: the string check, a user name of
        /// 4 to 32 characters, both minimum lengths from 4 to 32, and an expiration from 1 to 365
        /// days. When ValidateString fails, this method returns with no message of its own.
        /// </summary>
        private void OKFormButton_Click(object sender, EventArgs e)
        {
            if (!CFR.CFRSettingsFile.ValidateString(UserNameTextBox.Text))
                return;

            //continue with more checks
            if ((UserNameTextBox.Text.Length < 4) | (UserNameTextBox.Text.Length > 32))
            {
                DialogResult MyMessageBoxResult = MessageBox.Show(CFR.CFRSettingsFile.DatPassSettings.GetString("The minimum and maximum length of the User Name is from four through 32 characters long."), CFR.CFRSettingsFile.ProductName);
                return;
            }
            if ((PasswordMinimumLength < 4) | (PasswordMinimumLength > 32))
            {
                DialogResult MyMessageBoxResult = MessageBox.Show(CFR.CFRSettingsFile.DatPassSettings.GetString("The minimum and maximum length of the Password must be from four through 32 characters long."), CFR.CFRSettingsFile.ProductName);
                return;
            }
            if ((UserIDMinimumLength < 4) | (UserIDMinimumLength > 32))
            {
                DialogResult MyMessageBoxResult = MessageBox.Show(CFR.CFRSettingsFile.DatPassSettings.GetString("The minimum and maximum length of the UserID must be from four through 32 characters long."), CFR.CFRSettingsFile.ProductName);
                return;
            }
            if ((PasswordExpirationTime < 1) | (PasswordExpirationTime > 365))
            {
                DialogResult MyMessageBoxResult = MessageBox.Show(CFR.CFRSettingsFile.DatPassSettings.GetString("The Password expiration Time must be from 1 through 365 days."), CFR.CFRSettingsFile.ProductName);
                return;
            }

            // GetGroupIndex returns -1 when the name is not found, and -1 would then be written as
            // the group; with no group selected the user is asked to pick one first.
            if (GroupComboBox.SelectedItem == null)
            {
                DialogResult MyMessageBoxResult = MessageBox.Show(CFR.CFRSettingsFile.DatPassSettings.GetString("Please select a group."), CFR.CFRSettingsFile.ProductName);
                return;
            }
            // The selected name is turned back into its numeric Group value, which is what the row
            // stores.
            int GroupID = GetGroupIndex(GroupComboBox.SelectedItem.ToString());

            if (AddNewUser)
            {
                //check the new name
                NewUserNameString = UserNameTextBox.Text;
                // Because FindUser also tries the "#" form, these two calls together reject a name
                // stored as name, #name or ##name.
                FindUser(NewUserNameString);
                if (UserDataRow == null)
                    FindUser("#" + NewUserNameString);

                if (UserDataRow != null)
                {
                    DialogResult SecurityDialogResult = MessageBox.Show(CFR.CFRSettingsFile.DatPassSettings.GetString("There is an existing user with this User Name. Please select another name."), CFR.CFRSettingsFile.ProductName);
                    return;
                }

                //save the settings as new defaults
                CFR.CFRSettingsFile.DatPassSettings.InactivityTimeOutInMinutes = GetInactivityTimeOutInMinutes(InactivityTimeoutComboBox.SelectedIndex);
                // These feed the DatPass default properties that InitFields reads the next time
                // the form opens in add mode. They are set before the row is saved.
                CFR.CFRSettingsFile.DatPassSettings.UserIDMinimumLength = UserIDMinimumLength;
                CFR.CFRSettingsFile.DatPassSettings.PasswordMinimumLength = PasswordMinimumLength;
                CFR.CFRSettingsFile.DatPassSettings.PasswordExpirationTime = PasswordExpirationTime;

                //Create a new row
                DataRow newUserRow = UsersTable.NewRow();
                newUserRow["UserIDMinimumLength"] = UserIDMinimumLength;
                newUserRow["PasswordMinimumLength"] = PasswordMinimumLength;
                newUserRow["PasswordExpirationTime"] = PasswordExpirationTime;
                newUserRow["Group"] = GroupID;
                // Both columns get the "#" prefix, which is why FindUser also searches the
                // prefixed form.
                newUserRow["UserName"] = "#" + NewUserNameString;
                newUserRow["UserID"] = "#" + NewUserNameString;
                newUserRow["Active"] = true;
                // Reads back the minute value converted and stored as the default a few lines
                // above.
                newUserRow["InactivityTimeOutInMinutes"] = CFR.CFRSettingsFile.DatPassSettings.InactivityTimeOutInMinutes;
                newUserRow["CreationDate"] = System.DateTime.Now;
                newUserRow["Comments"] = "";

                //Add the new row to the Table
                UsersTable.Rows.Add(newUserRow);

                //Save to DataBase
                OdbcCommandBuilder CommandUpdateBuilder = new OdbcCommandBuilder(UsersTableDataAdapter);
                // Group is an SQL keyword; the builder quotes no names of its own here
                CommandUpdateBuilder.QuotePrefix = "["; CommandUpdateBuilder.QuoteSuffix = "]";
                // The command builder derives its commands from the adapter's "Select * from
                // Users" query. Update sends the added row as an INSERT, which the builder
                // supplies on demand. No exception from the database is caught here.
                UsersTableDataAdapter.UpdateCommand = CommandUpdateBuilder.GetUpdateCommand();
                int UpdatedRows = UsersTableDataAdapter.Update(UsersTable);
            }
            else
            {
                //check the changes
                if (((int)UserDataRow["UserIDMinimumLength"] != UserIDMinimumLength) ||
                    ((int)UserDataRow["PasswordMinimumLength"] != PasswordMinimumLength) ||
                    ((int)UserDataRow["PasswordExpirationTime"] != PasswordExpirationTime) ||
                    ((int)UserDataRow["Group"] != GroupID) ||
                    ((int)UserDataRow["InactivityTimeOutInMinutes"] != GetInactivityTimeOutInMinutes(InactivityTimeoutComboBox.SelectedIndex)))
                {
                    //Save changes to the Users Table
                    UserDataRow["UserIDMinimumLength"] = UserIDMinimumLength;
                    UserDataRow["PasswordMinimumLength"] = PasswordMinimumLength;
                    UserDataRow["PasswordExpirationTime"] = PasswordExpirationTime;
                    UserDataRow["Group"] = GroupID;
                    UserDataRow["InactivityTimeOutInMinutes"] = GetInactivityTimeOutInMinutes(InactivityTimeoutComboBox.SelectedIndex);

                    //Save to DataBase
                    OdbcCommandBuilder CommandUpdateBuilder = new OdbcCommandBuilder(UsersTableDataAdapter);
                    // Group is an SQL keyword; the builder quotes no names of its own here
                    CommandUpdateBuilder.QuotePrefix = "["; CommandUpdateBuilder.QuoteSuffix = "]";
                    UsersTableDataAdapter.UpdateCommand = CommandUpdateBuilder.GetUpdateCommand();
                    int UpdatedRows = UsersTableDataAdapter.Update(UsersTable);
                }
                else
                {
                    // With nothing changed, no write is made and the caller sees Cancel, not OK.
                    CancelFormButton.PerformClick();
                    return;
                }
            }

            // Only reached after a new row or a changed row has been sent to the database.
            DialogResult = DialogResult.OK;
            Close();
        } //end OKFormButton_Click

        /// <summary>
        /// The fields OK checks change only here, when focus leaves each box. Until then they keep
        /// their last parsed value.
        /// </summary>
        private void PasswordMinLengthTextBox_Leave(object sender, EventArgs e)
        {
            PasswordMinimumLength = UpdateTextBoxValue(PasswordMinLengthTextBox, PasswordMinimumLength);
        }

        private void UserIDMinLengthTextBox_Leave(object sender, EventArgs e)
        {
            UserIDMinimumLength = UpdateTextBoxValue(UserIDMinLengthTextBox, UserIDMinimumLength);
        }

        private void PasswordExpirationTimeTextBox_Leave(object sender, EventArgs e)
        {
            PasswordExpirationTime = UpdateTextBoxValue(PasswordExpirationTimeTextBox, PasswordExpirationTime);
        }
        #endregion
    } //end UserPropertiesForm class
} //end namespace
