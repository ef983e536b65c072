/*
 * Lets the user add, edit and remove debug buttons in the list held by
 * SettingsFile.DataNetSettings.DebugButtonsFile. The grid is fully rebuilt from that list after
 * every change. Because rows are added in list order and cannot be sorted or added by the user, a
 * row index is also the list index. Changes stay in memory until the Close button saves the whole
 * list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DataNetBase;

namespace DataNetR3
{
    public partial class DebugButtonsForm : Form
    {
        public DebugButtonsForm()
        {
            InitializeComponent();
            this.Icon = SettingsFile.BaseSettings.GetIcon();
            InitializeDebugButtonsDataGridView();
        }

        /// <summary>
        /// Columns and rows are cleared first, so repeated calls never duplicate columns.
        /// </summary>
        private void InitializeDebugButtonsDataGridView()
        {
            DebugButtonsDataGridView.Columns.Clear();
            DebugButtonsDataGridView.Rows.Clear();
            DebugButtonsDataGridView.Columns.Add("Button Name", "Button Name");
            DebugButtonsDataGridView.Columns[0].MinimumWidth = 150;
            DebugButtonsDataGridView.Columns.Add("OPCode", "OPCode");
            DebugButtonsDataGridView.Columns[1].MinimumWidth = 75;
            DebugButtonsDataGridView.Columns.Add(SettingsFile.BaseSettings.GetString("MSG766"), SettingsFile.BaseSettings.GetString("MSG766"));
            DebugButtonsDataGridView.Columns[2].MinimumWidth = 430;
            // Turning off sorting keeps row order equal to list order, which the edit and remove
            // handlers depend on.
            foreach (DataGridViewColumn Column in DebugButtonsDataGridView.Columns)
            {
                Column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            foreach (DebugButtonInformation DebugButtonInfo in SettingsFile.DataNetSettings.DebugButtonsFile.DebugButtonInfoList)
            {
                AddDebugButtonToDebugButtonGridView(DebugButtonInfo);
            }

            // Edit and Remove are enabled only when the list has at least one entry.
            EditDebugButton.Enabled = RemoveDebugButton.Enabled = DebugButtonsDataGridView.Rows.Count > 0;
        }

        private void AddDebugButtonToDebugButtonGridView(DebugButtonInformation DebugButtonInfo)
        {
            object[] RowObjectArray = new object[3];
            RowObjectArray[0] = DebugButtonInfo.Name;
            RowObjectArray[1] = DebugButtonInfo.OPCode.ToString("X");
            RowObjectArray[2] = DebugButtonInfo.ParametersString;
            DebugButtonsDataGridView.Rows.Add(RowObjectArray);
        }

        private void AddDebugButton_Click(object sender, EventArgs e)
        {
            // The new record is added to the list only if the dialog returns OK. On cancel it is
            // discarded.
            DebugButtonInformation DebugButtonInfo = new DebugButtonInformation();
            DebugButtonInfoForm DebugButtonInfoForm = new DebugButtonInfoForm(DebugButtonInfo);
            if (DebugButtonInfoForm.ShowDialog() == DialogResult.OK)
            {
                SettingsFile.DataNetSettings.DebugButtonsFile.DebugButtonInfoList.Add(DebugButtonInfo);
                InitializeDebugButtonsDataGridView();
            }
        }

        private void EditDebugButtonInfo(int RowIndex)
        {
            // A double-click on the column header gives RowIndex -1, and this check ignores it.
            if ((RowIndex < 0) || (RowIndex >= SettingsFile.DataNetSettings.DebugButtonsFile.DebugButtonInfoList.Count))
            {
                return;
            }
            DebugButtonInformation DebugButtonInfo = SettingsFile.DataNetSettings.DebugButtonsFile.DebugButtonInfoList[RowIndex];
            if (DebugButtonInfo != null)
            {
                DebugButtonInfoForm DebugButtonInfoForm = new DebugButtonInfoForm(DebugButtonInfo);
                // The dialog changes the listed object directly, so the list already holds the
                // edits, and the rebuild only refreshes the grid.
                if (DebugButtonInfoForm.ShowDialog() == DialogResult.OK)
                {
                    InitializeDebugButtonsDataGridView();
                }
            }
        }

        private void EditDebugButton_Click(object sender, EventArgs e)
        {
            if ((DebugButtonsDataGridView.SelectedRows != null) && (DebugButtonsDataGridView.SelectedRows.Count > 0))
            {
                EditDebugButtonInfo(DebugButtonsDataGridView.SelectedRows[0].Index);
            }
        }

        private void DebugButtonsDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            EditDebugButtonInfo(e.RowIndex);
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // Saving happens before closing. Until this point, add, edit and remove have changed
            // only the in-memory list.
            DebugButtonsFileClass.SaveDebugButtonsFile(SettingsFile.DataNetSettings.DebugButtonsFile);
            DialogResult = DialogResult.OK;
            Close();
        }

        private void RemoveDebugButton_Click(object sender, EventArgs e)
{
    if ((DebugButtonsDataGridView.SelectedRows == null) || (DebugButtonsDataGridView.SelectedRows.Count <= 0))
    {
        return;
    }
    // The selected row's index is used directly as the list index, relying on the unsorted,
    // list-ordered rows.
    int RowIndex = DebugButtonsDataGridView.SelectedRows[0].Index;
    if ((RowIndex < 0) || (RowIndex >= SettingsFile.DataNetSettings.DebugButtonsFile.DebugButtonInfoList.Count))
    {
        return;
    }
    DebugButtonInformation DebugButtonInfo = SettingsFile.DataNetSettings.DebugButtonsFile.DebugButtonInfoList[RowIndex];
    if (DebugButtonInfo != null)
    {
        // DebugButtonInformation does not override Equals, so Remove takes out this exact
        // instance.
        SettingsFile.DataNetSettings.DebugButtonsFile.DebugButtonInfoList.Remove(DebugButtonInfo);
    }
    this.InitializeDebugButtonsDataGridView();
}
    }
}
