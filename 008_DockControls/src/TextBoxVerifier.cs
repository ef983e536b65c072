/*
 * An e-mail text box that asks for the address twice, driven entirely by its Leave event. In the
 * Enter state, a changed, well-formed address is kept in OriginalText; the box is then cleared,
 * switched to Verify colours and shown with a prompt tooltip. A malformed address is cleared and
 * an error tooltip is shown. In the Verify state, leaving with text that differs from OriginalText
 * clears both, and the box returns to Enter either way.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DockControls {
    public class TextBoxVerifier: System.Windows.Forms.TextBox
    {
        /// <summary>
        /// The values index BackColors and ForeColors in ChangeState, so each array needs one entry
        /// per state, in this order.
        /// </summary>
        private enum States:int { Enter = 0, Verify = 1 };
        private TextBoxVerifier.States State;

        private System.Windows.Forms.ToolTip toolTip;
        private System.ComponentModel.IContainer components;
        private System.Drawing.Color[] BackColors = new System.Drawing.Color[] 
            { 
                System.Drawing.SystemColors.Window, 
                System.Drawing.SystemColors.Info 
            };
        private System.Drawing.Color[] ForeColors = new System.Drawing.Color[] 
            { 
                System.Drawing.SystemColors.WindowText, 
                System.Drawing.Color.DarkSlateGray 
            };
        private System.Windows.Forms.BorderStyle[] Borders = new System.Windows.Forms.BorderStyle[] 
            { 
                System.Windows.Forms.BorderStyle.Fixed3D, 
                System.Windows.Forms.BorderStyle.FixedSingle 
            };
        private System.String OriginalText;
        private System.String ToolTipString, ToolTipErrorString, ToolTipVerifyString;

        public TextBoxVerifier
        (
            System.String ToolTipString,
            System.String ToolTipErrorString,
            System.String ToolTipVerifyString
        )
        {
            this.InitializeComponent();
            this.ToolTipString = ToolTipString;
            this.ToolTipErrorString = ToolTipErrorString;
            this.ToolTipVerifyString = ToolTipVerifyString;
        }

        private void CreateToolTip()
        {
            toolTip = new System.Windows.Forms.ToolTip();
            toolTip.IsBalloon = false;
            toolTip.ToolTipTitle = ToolTipString;
        }

        private bool IsValidEmail()
        {
            try
            {
                int AtIndex = this.Text.IndexOf('@');
                int DotIndex = this.Text.LastIndexOf('.');
                return (AtIndex > 0 && DotIndex > AtIndex && DotIndex < this.Text.Length - 1);
            }
            catch (System.Exception) { return false; }
        }

        private void TextBoxVerifier_Leave(Object sender, EventArgs e)
        {
            switch (State)
            {
                case States.Enter:
                    {
                        // OriginalText starts null, so the first leave always counts as a change.
                        // If the box is empty, it then fails the check.
                        if (OriginalText != this.Text)
                        {
                            if (!IsValidEmail())
                            {
                                CreateToolTip();
                                toolTip.Show(ToolTipErrorString, this, 2000);
                                this.OriginalText = this.Text = System.String.Empty;
                            }
                            else
                            {
                                // Focus goes back to the box so the confirmation can be typed
                                // straight away.
                                this.Focus();
                                this.OriginalText = this.Text;
                                this.ChangeState(States.Verify);
                                this.Text = String.Empty;
                                CreateToolTip();
                                toolTip.Show(ToolTipVerifyString, this, 2000);
                            }
                        }
                        break;
                    }
                case States.Verify:
                    {
                        // Drops the prompt tooltip's reference; CreateToolTip makes a fresh one
                        // for every message.
                        this.toolTip = null;
                        // A matching re-entry keeps the address in both Text and OriginalText. A
                        // mismatch empties both, so entry starts over.
                        if (this.OriginalText != this.Text)
                        {
                            this.Text = System.String.Empty;
                            this.OriginalText = System.String.Empty;
                        }
                        ChangeState(States.Enter);
                        break;
                    }
            }
        }

        private void ChangeState(TextBoxVerifier.States State)
        {
            this.State = State;
            this.BackColor = BackColors[(int)State];
            this.ForeColor = ForeColors[(int)State];
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Leave += new System.EventHandler(TextBoxVerifier_Leave);
            this.ResumeLayout(false);
        }
    }
}
