/*
 * A dialog that edits one DebugButtonInformation in place. The constructor copies its fields into
 * the text boxes, and OK writes them back only after all checks pass. Cancelling leaves the object
 * unchanged.
 */
using System;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using DataNetBase;

namespace DataNetR3
{
    public partial class DebugButtonInfoForm : Form
    {
        DebugButtonInformation DebugButtonInfo;

        public DebugButtonInfoForm(DebugButtonInformation DebugButtonInfo)
        {
            InitializeComponent();
            this.Icon = SettingsFile.BaseSettings.GetIcon();
            this.DebugButtonInfo = DebugButtonInfo;
            NameTextBox.Text = DebugButtonInfo.Name;
            // The opcode is shown as bare hex with no prefix or padding, e.g. 10 as "A", the same
            // form byte.TryParse reads back on OK.
            OpCodeTextBox.Text = DebugButtonInfo.OPCode.ToString("X");
            ParametersTextBox.Text = DebugButtonInfo.ParametersString;
        }

        private void FormOKButton_Click(object sender, EventArgs e)
        {
            // The checks run in order, and the first failure shows its message and keeps the
            // dialog open.
            if (NameTextBox.Text == "")
            {
                MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG622"), SettingsFile.BaseSettings.ProductName);
                return;
            }
            if (OpCodeTextBox.Text == "")
            {
                MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG623"), SettingsFile.BaseSettings.ProductName);
                return;
            }
            // The parameter text must have an even number of characters; an empty string passes.
            if ((ParametersTextBox.Text.Length % 2) != 0)
            {
                MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG624"), SettingsFile.BaseSettings.ProductName);
                return;
            }

            byte opCode;
            // This parse rejects non-hex text and values above FF, so "1FF" fails and gets the
            // same message as an empty opcode.
            if (!byte.TryParse(OpCodeTextBox.Text, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out opCode))
            {
                MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG623"), SettingsFile.BaseSettings.ProductName);
                return;
            }

            // Nothing is written until every check has passed, so a rejected entry never partly
            // changes the caller's object.
            DebugButtonInfo.Name = NameTextBox.Text;
            DebugButtonInfo.OPCode = opCode;
            DebugButtonInfo.ParametersString = ParametersTextBox.Text;

            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
