/*
 * Draws a light-blue frame around a white inner panel inset 3 pixels. Every child added through
 * Add or AddRange is docked to fill that inner panel. Painting only happens while PaintEnabled is
 * true.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DockControls
{
    public class FadePanel : System.Windows.Forms.UserControl
    {
        private bool _PaintEnabled = false;
        public bool PaintEnabled { get => _PaintEnabled; set => _PaintEnabled = value; }

        public FadePanel()
        {
            InitializeComponent();
            // Keeps the inner panel above any other child of the frame itself.
            this.InnerPanel.BringToFront();
        }

        public void Add(Control Ctrl)
        {
            // Several children filled into the same panel overlap, and their z-order decides which
            // one shows.
            Ctrl.Dock = DockStyle.Fill;
            this.InnerPanel.Controls.Add(Ctrl);
        }

        public void AddRange(Control[] Ctrls)
        {
            foreach (var Ctrl in Ctrls)
            {
                Add(Ctrl);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // When this is false, base.OnPaint is skipped, so Paint handlers are not raised
            // either. The colours are set again on each enabled paint.
            if (PaintEnabled)
            {
                this.BackColor = Color.LightBlue;
                this.InnerPanel.BackColor = Color.White;
                base.OnPaint(e);
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.InnerPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // InnerPanel
            // 
            this.InnerPanel.BackColor = System.Drawing.Color.White;
            this.InnerPanel.Location = new System.Drawing.Point(3, 3);
            this.InnerPanel.Name = "InnerPanel";
            this.InnerPanel.Size = new System.Drawing.Size(466, 158);
            this.InnerPanel.TabIndex = 0;
            // 
            // FadePanel
            // 
            this.BackColor = System.Drawing.Color.LightBlue;
            this.Controls.Add(this.InnerPanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "FadePanel";
            this.Size = new System.Drawing.Size(472, 164);
            this.ResumeLayout(false);

        }
        private System.Windows.Forms.Panel InnerPanel;
        private IContainer components;
        #endregion
    }
}
