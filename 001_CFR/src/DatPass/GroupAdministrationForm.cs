/*
 * Shows the groups stored in a database table in a list and lets the user add, edit or remove
 * them. On load, LoadGroupTable fills a DataTable through an ODBC adapter on the shared
 * connection, and UpdateGroupList copies each row's group name into a ListView item. Add and
 * Properties open GroupPropertiesForm and, on OK, reload the table and rebuild the list. Remove
 * looks up the row with FindGroup, refuses when the database reports the group in use, and
 * otherwise deletes the row, writes the change back and logs the action. Closing disposes the
 * adapter and table.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.Odbc;
using CFR;

namespace DatPass
{
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class GroupAdministrationForm : Form
	{
		/// <summary>
		/// Taken from CFRSettingsFile at construction; its connection backs the adapter, the in-use
		/// check and the action log.
		/// </summary>
		CFRDataBase CFRDB;

        // var for group table
        private DataTable GroupTable;
        private OdbcDataAdapter GroupTableDataAdapter;
        /// <summary>
        /// Result slot written by FindGroup and read right after it by RemoveButton_Click; null
        /// means no matching row.
        /// </summary>
        private DataRow GroupDataRow;
        private IContainer components;
        private Button AddGroupButton;
        private Button PropertiesButton;
        private Button RemoveButton;
        private ListView GroupsListView;
        private ColumnHeader GroupNameColumn;
        private ColumnHeader ImageColumn;
        private Button CloseFormButton;
        private ImageList imageList1;

        public GroupAdministrationForm()
		{
			CFRDB = CFRSettingsFile.CFRDB;

			InitializeComponent();

			this.Icon = CFRSettingsFile.SoftwareIcon; // load icon
		}


        private void LoadGroupTable()
        {
            try
            {
                // On later calls the existing adapter and table are reused, and Clear runs first
                // so Fill does not add rows next to those already held.
                if (GroupTableDataAdapter != null && GroupTable != null) {
                    GroupTable.Clear();
                    GroupTableDataAdapter.Fill(GroupTable);
                    return;
                }

                string SqlCmd = AuxiliaryLibrary.DatPassDBStructure.Select;
			    OdbcCommand Cmd = new OdbcCommand(SqlCmd, CFRDB.DataBaseConnection);
			    GroupTableDataAdapter = new OdbcDataAdapter(SqlCmd, CFRDB.DataBaseConnection);
			    // This replaces the select command built by the adapter constructor with Cmd,
			    // which has the same text and connection.
			    GroupTableDataAdapter.SelectCommand = Cmd;
			    GroupTable = new DataTable();
			    // Any failure here is caught and ignored; if GroupTable stays null,
			    // UpdateGroupList shows an empty list.
			    int i = GroupTableDataAdapter.Fill(GroupTable);
            }
            catch (Exception ex) {}
        }


		// update group list
        private void UpdateGroupList()
        {
			// The list is cleared first so repeated calls do not duplicate items.
			GroupsListView.Items.Clear();

            if (GroupTable != null) {
                ListViewItem NewItem;
                string GroupName;
			
                foreach (DataRow Row in GroupTable.Rows) { // get group rows
                    NewItem = new ListViewItem();
                    if (Row[AuxiliaryLibrary.DatPassDBStructure.GROUP] != null) {
                        GroupName = (string)Row[AuxiliaryLibrary.DatPassDBStructure.GROUP];
                        // The item's first subitem, under the image column, stays empty, so the
                        // name lands at index 1, which is why the handlers read SubItems[1].Text.
                        NewItem.SubItems.Add(GroupName);
					    NewItem.StateImageIndex = 0; // set image
                        ListViewItem LVI = GroupsListView.Items.Add(NewItem); // add item to list
                    }
			    }

			    GroupsListView.FullRowSelect = true;
            }
		}


		// group admin form load
		private void GroupAdministrationForm_Load(object sender, EventArgs e)
		{
            LoadGroupTable(); // load group table
            UpdateGroupList(); // update group list
		}


		// on selection change, call update settings
		private void GroupsListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (GroupsListView.SelectedItems.Count == 1)
			{
				// The NO_GROUP entry can have its properties opened but cannot be removed.
				if (GroupsListView.SelectedItems[0].SubItems[1].Text == AuxiliaryLibrary.Settings.SettingsFile.NO_GROUP)
					RemoveButton.Enabled = false;
				else
					RemoveButton.Enabled = true;

				PropertiesButton.Enabled = true;
			}
			else
				RemoveButton.Enabled = PropertiesButton.Enabled = false;
		}


		// add a new group to list
		private void AddGroupButton_Click(object sender, EventArgs e)
		{
			// A null name opens the dialog for a new group; PropertiesButton_Click passes the
			// selected name instead.
			GroupPropertiesForm GPF = new GroupPropertiesForm(null);

			if ( GPF.ShowDialog() == DialogResult.OK)
            {
                LoadGroupTable(); // load group table
                UpdateGroupList(); // update group list
				// The rebuilt list has no selection, so both selection-dependent buttons are
				// turned off to match.
				RemoveButton.Enabled = PropertiesButton.Enabled = false;
            }
		}


		//  change group properties
		private void PropertiesButton_Click(object sender, EventArgs e)
		{
			if (GroupsListView.SelectedItems == null || GroupsListView.SelectedItems.Count < 1 || GroupsListView.SelectedItems[0].SubItems == null || GroupsListView.SelectedItems[0].SubItems.Count < 2) return;
			
			// get selected item
			GroupPropertiesForm GPF = new GroupPropertiesForm(GroupsListView.SelectedItems[0].SubItems[1].Text);

			if ( GPF.ShowDialog() == DialogResult.OK)
			{
                LoadGroupTable(); // load group table
                UpdateGroupList(); // update group list
				RemoveButton.Enabled = PropertiesButton.Enabled = false;
			}
		}


        // find group with name paramter in table
        private void FindGroup(string SearchedGroupName)
        {
            try
            {
                GroupDataRow = null;

                // Single quotes are doubled for the DataTable.Select filter, so a name a'b becomes
                // the literal 'a''b'.
                string EscapedGroupName = SearchedGroupName != null ? SearchedGroupName.Replace("'", "''") : null;
                DataRow[] DataRows = GroupTable.Select(AuxiliaryLibrary.DatPassDBStructure.GROUP + " = '" + EscapedGroupName + "'");

                // Only the first matching row is kept.
                if (DataRows != null && DataRows.Length > 0) GroupDataRow = DataRows[0];
            }
            catch (Exception ex) {}
        }


		// close form
		private void CloseFormButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}


		// group admin on close
		private void GroupAdministrationForm_FormClosing(object sender, FormClosingEventArgs e)
		{
            try
            {
                // Fields are set to null after disposal so a later LoadGroupTable builds new
                // objects instead of using disposed ones.
                if (GroupTableDataAdapter != null) {
                    GroupTableDataAdapter.Dispose();
                    GroupTableDataAdapter = null;
                }

                if (GroupTable != null) {
                    GroupTable.Clear();
                    GroupTable.Dispose();
                    GroupTable = null;
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, CFRSettingsFile.ProductName);
            }
		}


		// remove group
		private void RemoveButton_Click(object sender, EventArgs e)
		{
			if (GroupsListView.SelectedItems == null || GroupsListView.SelectedItems.Count < 1 || GroupsListView.SelectedItems[0].SubItems == null || GroupsListView.SelectedItems[0].SubItems.Count < 2) return;

            String GroupName = GroupsListView.SelectedItems[0].SubItems[1].Text;
            FindGroup(GroupName); // find group in table

            if (GroupDataRow != null) { // verify group row
                // The row's IDNUM value is checked against the database before anything is
                // deleted.
                if (CFRDB.GroupInUse((int)GroupDataRow[AuxiliaryLibrary.DatPassDBStructure.IDNUM])) {
				    MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString("GroupInUse1") + " " + GroupName + " " + CFRSettingsFile.DatPassSettings.GetString("GroupInUse2"), CFRSettingsFile.ProductName);
                }
                else { // group is not in use
                    if (MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString("RemoveGroupMessage1") + " " + GroupName + " " + CFRSettingsFile.DatPassSettings.GetString("RemoveGroupMessage2"), CFRSettingsFile.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes) {
                        // Delete only marks the row; the adapter's Update below sends the actual
                        // delete to the database.
                        GroupDataRow.Delete(); // delete group row
                        // The command builder derives the update and delete commands from the
                        // adapter's select command.
                        OdbcCommandBuilder oCommandBuilder = new OdbcCommandBuilder(GroupTableDataAdapter);
                        GroupTableDataAdapter.UpdateCommand = oCommandBuilder.GetUpdateCommand(); // define update command
                        int r = GroupTableDataAdapter.Update(GroupTable); // update database
                        // After Update the deleted row no longer appears in GroupTable, so the
                        // list can be rebuilt before the reload.
                        UpdateGroupList(); // update group list
                        LoadGroupTable(); // load group table
                        // Calling the selection handler directly makes the buttons match the new
                        // selection state.
                        GroupsListView_SelectedIndexChanged(this, new EventArgs());  // disable buttons if necessary
                        MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString("GroupSucessfullyRemoved1") + " " + GroupName + " " + CFRSettingsFile.DatPassSettings.GetString("GroupSucessfullyRemoved2"), CFRSettingsFile.ProductName);
                        RemoveButton.Enabled = PropertiesButton.Enabled = false;

                        // add action to db
                        this.CFRDB.AddActionToDataBase(DataBaseActions.ActionDatPassRemoveGroup, "", -1, "", "Group " + GroupName);
                    }
                }
            }
		}


		/// <summary>
		/// Disposing components also releases imageList1, which was created in that container.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}


		/// <summary>
		/// Texts, sizes and positions come from the form's resources; imageList1 supplies the image
		/// at index 0 that UpdateGroupList sets as each item's state image.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupAdministrationForm));
            this.AddGroupButton = new System.Windows.Forms.Button();
            this.PropertiesButton = new System.Windows.Forms.Button();
            this.RemoveButton = new System.Windows.Forms.Button();
            this.GroupsListView = new System.Windows.Forms.ListView();
            this.ImageColumn = new System.Windows.Forms.ColumnHeader();
            this.GroupNameColumn = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.CloseFormButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // AddGroupButton
            // 
            resources.ApplyResources(this.AddGroupButton, "AddGroupButton");
            this.AddGroupButton.Name = "AddGroupButton";
            this.AddGroupButton.UseVisualStyleBackColor = true;
            this.AddGroupButton.Click += new System.EventHandler(this.AddGroupButton_Click);
            // 
            // PropertiesButton
            // 
            resources.ApplyResources(this.PropertiesButton, "PropertiesButton");
            this.PropertiesButton.Name = "PropertiesButton";
            this.PropertiesButton.UseVisualStyleBackColor = true;
            this.PropertiesButton.Click += new System.EventHandler(this.PropertiesButton_Click);
            // 
            // RemoveButton
            // 
            resources.ApplyResources(this.RemoveButton, "RemoveButton");
            this.RemoveButton.Name = "RemoveButton";
            this.RemoveButton.UseVisualStyleBackColor = true;
            this.RemoveButton.Click += new System.EventHandler(this.RemoveButton_Click);
            // 
            // GroupsListView
            // 
            this.GroupsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ImageColumn,
            this.GroupNameColumn});
            this.GroupsListView.LargeImageList = this.imageList1;
            resources.ApplyResources(this.GroupsListView, "GroupsListView");
            this.GroupsListView.MultiSelect = false;
            this.GroupsListView.Name = "GroupsListView";
            this.GroupsListView.SmallImageList = this.imageList1;
            this.GroupsListView.StateImageList = this.imageList1;
            this.GroupsListView.UseCompatibleStateImageBehavior = false;
            this.GroupsListView.View = System.Windows.Forms.View.Details;
            this.GroupsListView.SelectedIndexChanged += new System.EventHandler(this.GroupsListView_SelectedIndexChanged);
            // 
            // ImageColumn
            // 
            resources.ApplyResources(this.ImageColumn, "ImageColumn");
            // 
            // GroupNameColumn
            // 
            resources.ApplyResources(this.GroupNameColumn, "GroupNameColumn");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "ivory_key");
            // 
            // CloseFormButton
            // 
            resources.ApplyResources(this.CloseFormButton, "CloseFormButton");
            this.CloseFormButton.Name = "CloseFormButton";
            this.CloseFormButton.UseVisualStyleBackColor = true;
            this.CloseFormButton.Click += new System.EventHandler(this.CloseFormButton_Click);
            // 
            // GroupAdministrationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.CloseFormButton);
            this.Controls.Add(this.GroupsListView);
            this.Controls.Add(this.RemoveButton);
            this.Controls.Add(this.PropertiesButton);
            this.Controls.Add(this.AddGroupButton);
            this.Name = "GroupAdministrationForm";
            this.Load += new System.EventHandler(this.GroupAdministrationForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GroupAdministrationForm_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
