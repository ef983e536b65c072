namespace DatPass
{
    partial class UserAdministrationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserAdministrationForm));
            this.AddUserButton = new System.Windows.Forms.Button();
            this.PropertiesButton = new System.Windows.Forms.Button();
            this.DeactivateButton = new System.Windows.Forms.Button();
            this.RenewPasswordButton = new System.Windows.Forms.Button();
            this.UsersListView = new System.Windows.Forms.ListView();
            this.ImageColumn = new System.Windows.Forms.ColumnHeader();
            this.UserNameColumn = new System.Windows.Forms.ColumnHeader();
            this.GroupNameColumn = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.CloseFormButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // AddUserButton
            // 
            resources.ApplyResources(this.AddUserButton, "AddUserButton");
            this.AddUserButton.Name = "AddUserButton";
            this.AddUserButton.UseVisualStyleBackColor = true;
            this.AddUserButton.Click += new System.EventHandler(this.AddUserButton_Click);
            // 
            // PropertiesButton
            // 
            resources.ApplyResources(this.PropertiesButton, "PropertiesButton");
            this.PropertiesButton.Name = "PropertiesButton";
            this.PropertiesButton.UseVisualStyleBackColor = true;
            this.PropertiesButton.Click += new System.EventHandler(this.PropertiesButton_Click);
            // 
            // DeactivateButton
            // 
            resources.ApplyResources(this.DeactivateButton, "DeactivateButton");
            this.DeactivateButton.Name = "DeactivateButton";
            this.DeactivateButton.UseVisualStyleBackColor = true;
            this.DeactivateButton.Click += new System.EventHandler(this.DeactivateButton_Click);
            // 
            // RenewPasswordButton
            // 
            resources.ApplyResources(this.RenewPasswordButton, "RenewPasswordButton");
            this.RenewPasswordButton.Name = "RenewPasswordButton";
            this.RenewPasswordButton.UseVisualStyleBackColor = true;
            this.RenewPasswordButton.Click += new System.EventHandler(this.RenewPasswordButton_Click);
            // 
            // UsersListView
            // 
            this.UsersListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ImageColumn,
            this.UserNameColumn,
            this.GroupNameColumn});
            this.UsersListView.LargeImageList = this.imageList1;
            resources.ApplyResources(this.UsersListView, "UsersListView");
            this.UsersListView.MultiSelect = false;
            this.UsersListView.Name = "UsersListView";
            this.UsersListView.SmallImageList = this.imageList1;
            this.UsersListView.StateImageList = this.imageList1;
            this.UsersListView.UseCompatibleStateImageBehavior = false;
            this.UsersListView.View = System.Windows.Forms.View.Details;
            this.UsersListView.SelectedIndexChanged += new System.EventHandler(this.UsersListView_SelectedIndexChanged);
            // 
            // ImageColumn
            // 
            resources.ApplyResources(this.ImageColumn, "ImageColumn");
            // 
            // UserNameColumn
            // 
            resources.ApplyResources(this.UserNameColumn, "UserNameColumn");
            // 
            // GroupNameColumn
            // 
            resources.ApplyResources(this.GroupNameColumn, "GroupNameColumn");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "UserActive");
            this.imageList1.Images.SetKeyName(1, "UserInactive");
            // 
            // CloseFormButton
            // 
            resources.ApplyResources(this.CloseFormButton, "CloseFormButton");
            this.CloseFormButton.Name = "CloseFormButton";
            this.CloseFormButton.UseVisualStyleBackColor = true;
            this.CloseFormButton.Click += new System.EventHandler(this.CloseFormButton_Click);
            // 
            // UserAdministrationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.CloseFormButton);
            this.Controls.Add(this.UsersListView);
            this.Controls.Add(this.RenewPasswordButton);
            this.Controls.Add(this.DeactivateButton);
            this.Controls.Add(this.PropertiesButton);
            this.Controls.Add(this.AddUserButton);
            this.Name = "UserAdministrationForm";
            this.Load += new System.EventHandler(this.UserAdministrationForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UserAdministrationForm_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button AddUserButton;
        private System.Windows.Forms.Button PropertiesButton;
        private System.Windows.Forms.Button DeactivateButton;
        private System.Windows.Forms.Button RenewPasswordButton;
        private System.Windows.Forms.ListView UsersListView;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ColumnHeader UserNameColumn;
        private System.Windows.Forms.ColumnHeader GroupNameColumn;
        private System.Windows.Forms.ColumnHeader ImageColumn;
        private System.Windows.Forms.Button CloseFormButton;
    }
}
