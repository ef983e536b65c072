using System.ComponentModel;
namespace DockControls {
    public partial class DockItem {
        
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container ();
            this.AnimationWorker = new System.ComponentModel.BackgroundWorker();
            this.MouseTimer = new System.Windows.Forms.Timer(this.components);

            this.SuspendLayout();
            // 
            // DockItem
            // 
            this.Name = "DockItem";
            this.Size = new System.Drawing.Size(OriginalSize.Width + 9, OriginalSize.Height + 9);
            this.Load += new System.EventHandler(this.DockItem_Load);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.DockItem_MouseClick);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
