/*
 * Turns a details-view list into an editable grid. A click hit-tests the cell, and a hidden yellow
 * text box is laid over that cell, filled with its text and focused. Leaving the box writes its
 * text back into the cell and hides the box. Tab commits the text and moves the box to the next
 * cell, wrapping to the next row. The click, Tab and leave handlers share the clicked subitem and
 * the last hit-test result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DorbeRio.Forms.Common
{
    public class EditableListView : ListView
    {
        public EditableListView()
        {
            InitializeComponent();

            // The box is a child of the list, so cell bounds in list client coordinates serve
            // directly as its location. AcceptsTab with Multiline keeps Tab inside the box, where
            // PreviewKeyDown handles it and KeyUp strips the typed tab character.
            textBox = new TextBox();
            textBox.Leave += TextBox_Leave;
            textBox.PreviewKeyDown += TextBox_PreviewKeyDown;
            textBox.KeyUp += textBox_KeyUp;

            textBox.BackColor = Color.LightYellow;
            textBox.AcceptsTab = textBox.Multiline = true;

            textBox.Hide();
            Controls.Add(textBox);
        }

        private ListViewItem.ListViewSubItem ListViewSubItemClicked;
        private Point CurrentMousePosition;
        private TextBox textBox;

        #region Private Methods

        private void ListView_MouseDown(object sender, MouseEventArgs e)
        {
            CurrentMousePosition = e.Location;
            CellClicked(CurrentMousePosition);
        }

        private void CellClicked(Point ClickedPoint)
        {
            ItemInfo = HitTest(ClickedPoint);
            ListViewSubItemClicked = ItemInfo.SubItem;
            if (ItemInfo.Item == null)
                return;

            // A click past the row's last subitem appends one empty subitem named after the next
            // column's Tag, so every column's Tag must be set. Only one is appended per click:
            // with 2 subitems and a click in column 4, the new column-2 cell does not contain the
            // point, so nothing is edited yet.
            if (ListViewSubItemClicked == null)
            {
                ListViewSubItemClicked = new ListViewItem.ListViewSubItem(ItemInfo.Item, string.Empty);
                ListViewSubItemClicked.Name = Columns[ItemInfo.Item.SubItems.Count].Tag.ToString();
                ItemInfo.Item.SubItems.Add(ListViewSubItemClicked);

                if (!(ListViewSubItemClicked.Bounds.Contains(ClickedPoint)))
                    ListViewSubItemClicked = null;
            }
            else if (ItemInfo.SubItem.Bounds == ItemInfo.Item.Bounds)
                ListViewSubItemClicked = null;

            // A subitem whose bounds equal the whole item's, as the first column's do, was cleared
            // above, so the first column is never edited.
            FocusOnCell();
        }

        private void FocusOnCell()
        {
            if (ListViewSubItemClicked == null)
                return;

            textBox.Text = ListViewSubItemClicked.Text;
            textBox.Size = ListViewSubItemClicked.Bounds.Size;
            textBox.Location = ListViewSubItemClicked.Bounds.Location;
            textBox.Show();
            textBox.BringToFront();
            textBox.Focus();
        }

        private void TextBox_Leave(object sender, EventArgs e)
        {
            if (ListViewSubItemClicked != null)
                ListViewSubItemClicked.Text = textBox.Text;
            textBox.Text = string.Empty;
            textBox.Hide();
        }

        private void TextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Tab)
                {
                    Point ClickedPoint;
                    int i = ItemInfo.Item.SubItems.IndexOf(ListViewSubItemClicked);
                    if (Columns.Count > i + 1)
                    {
                        ClickedPoint = ListViewSubItemClicked.Bounds.Location;
                        // The cell's left edge plus its column's width lands on the next column: a
                        // cell at X=100 in an 80-wide column gives X=180.
                        ClickedPoint.X += Columns[i].Width;
                    }
                    else
                    {
                        int j = Items.IndexOf(ItemInfo.Item);
                        if (Items.Count > j + 1)
                        {
                            ListViewItem li = Items[j + 1];
                            ClickedPoint = li.Bounds.Location;
                            // From the last column the point moves to the next row past its first
                            // column, so editing resumes in column 1; on the last row nothing
                            // happens.
                            ClickedPoint.X += Columns[0].Width;
                        }
                        else
                            return;
                    }

                    // The text is committed before CellClicked replaces the edited cell.
                    ListViewSubItemClicked.Text = textBox.Text;
                    CellClicked(ClickedPoint);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void textBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab)
                textBox.Text = textBox.Text.Replace("\t", string.Empty);
        }

        #endregion
        #region IDisposable Support

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // EditableListView
            // 
            BorderStyle = BorderStyle.FixedSingle;
            CheckBoxes = true;
            FullRowSelect = true;
            GridLines = true;
            MultiSelect = false;
            Sorting = SortOrder.Ascending;
            View = View.Details;
            MouseDoubleClick += ListView_MouseDown;
            MouseClick += ListView_MouseDown;
            ResumeLayout(false);
        }

        /// <summary>
        /// Last hit test; Tab navigation uses its item to find the current row.
        /// </summary>
        private ListViewHitTestInfo ItemInfo;

        #endregion
    }
}
