/*
 * Shows a half-transparent, borderless progress window over a parent form. It lists the device
 * type, the last device found with its status, and a running unit count. The constructor shows the
 * window so that its handle exists before anything calls the Invoke-based ReportProgress overload.
 * Every control forwards mouse events to the same three handlers, so the user can drag the window
 * from any point, but only within the parent's client area.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using DataNetBase.Devices;
using DataNetBase.Settings;

namespace DataNetBase.Forms
{
	/// <summary>
	/// Summary description for AutosetupInfoWindow.
	/// </summary>
	public class AutosetupInfoWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Inset of the window from the parent's lower-right corner, as a multiple of the window's
		/// own size.
		/// </summary>
		const float FACTOR = 1.2f;
		/// <summary>
		/// Number of units shown in the total; only the device overload of ReportProgress raises
		/// it, by one per call.
		/// </summary>
		public int counter;
        private System.Windows.Forms.Form parent;
		#region Variables
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel bgPanel;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label counterLabel;
        private System.Windows.Forms.Label TotalUnitsLabel;
        private System.Windows.Forms.Label deviceDescriptionLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label deviceTypeLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer components;

		protected bool Dragging;
		public int startx;
		public int starty;
		#endregion


        public AutosetupInfoWindow()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public AutosetupInfoWindow(System.Windows.Forms.Form parent, string deviceTypeString)
            : this()
		{
            this.parent = parent;
			Show( parent );
			// Example: parent Right 1000 and Width 200 gives X = 1000 - 240 = 760. Convert.ToInt16
			// rounds the float and throws OverflowException outside the short range.
			DesktopLocation = new Point( Convert.ToInt16((parent.Bounds.Right-Size.Width*FACTOR) ), Convert.ToInt16((parent.Bounds.Bottom-Size.Height*FACTOR) ));
			this.deviceTypeLabel.Text = deviceTypeString;
			// This overload sets labels directly, so it must run on the UI thread, as it does
			// here.
			ReportProgress();
		}


		/// <summary>
		/// Clears the device description and status and shows the current unit count.
		/// </summary>
		public void ReportProgress()
		{
     		this.deviceDescriptionLabel.Text = this.statusLabel.Text = string.Empty;
            this.TotalUnitsLabel.Text = SettingsFile.BaseSettings.GetString(StringsEnum.COMMON_MESSAGE__UNITS_TOTAL) + counter.ToString();
		}


		/// <summary>
		/// Device found - shows its description and status.
		/// </summary>
		/// <param name="deviceInfo">Information about the device.</param>
		public void ReportProgress(GenericDevice deviceInfo, Autosetup.StatusEnum status, bool increaseCounter)
		{
			// Invoke blocks the calling worker thread until the UI thread has updated the labels.
			this.Invoke( new System.Windows.Forms.MethodInvoker( delegate() 
				{
					this.deviceDescriptionLabel.Text = deviceInfo.GetDeviceTypeName()+ ", " +deviceInfo.SerialNumber;
					if( increaseCounter )
						this.TotalUnitsLabel.Text = SettingsFile.BaseSettings.GetString( StringsEnum.COMMON_MESSAGE__UNITS_TOTAL) + (++this.counter).ToString();
					this.statusLabel.Text = Autosetup.GetText(status);

				})
			);
		}


#region --- Mouse events ---------------------	

		#region onMouseMove ===
		private void onMouseMove(object sender, System.Windows.Forms.MouseEventArgs e) 
		{	
			if( Dragging )
			{
				this.Cursor = Cursors.SizeAll;
				// The offset is measured from the grab point saved on mouse down, because the
				// window follows the pointer.
				int dx = e.X-startx, dy = e.Y-starty;
				Rectangle screenRect = parent.RectangleToScreen( parent.ClientRectangle );
				// First, check right and bottom coordinates.
				if( screenRect.Contains( new Point( this.Right+dx, this.Bottom+dy ) ) )
				{
					// The move happens only if both corners stay inside the parent. If either
					// would leave it, the step is dropped rather than clamped.
					if( screenRect.Contains( new Point( this.Left+dx, this.Top+dy ) ) )
					{
						this.Left = this.Left + dx;
						this.Top = this.Top + dy;
					}
				}  
			}
		}
		#endregion

		#region onMouseDown ===
		private void onMouseDown(object sender, System.Windows.Forms.MouseEventArgs e) 
		{	
			this.Dragging = true;
			// Stores the grab point in the coordinates of the control that was clicked.
			startx = e.X;
			starty = e.Y;
		}
		#endregion

		#region onMouseUp ===
		private void onMouseUp(object sender, System.Windows.Forms.MouseEventArgs e) 
		{	
			this.Dragging = false;
			this.Cursor = Cursors.Arrow;
		}
		#endregion

#endregion

		/// <summary>
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AutosetupInfoWindow));
            this.label1 = new System.Windows.Forms.Label();
            this.bgPanel = new System.Windows.Forms.Panel();
            this.deviceTypeLabel = new System.Windows.Forms.Label();
            this.statusLabel = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.counterLabel = new System.Windows.Forms.Label();
            this.TotalUnitsLabel = new System.Windows.Forms.Label();
            this.deviceDescriptionLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.bgPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Yellow;
            this.label1.Cursor = System.Windows.Forms.Cursors.SizeAll;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onMouseDown);
            this.label1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.onMouseMove);
            this.label1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.onMouseUp);
            // 
            // bgPanel
            // 
            this.bgPanel.BackColor = System.Drawing.Color.Yellow;
            this.bgPanel.Controls.Add(this.deviceTypeLabel);
            this.bgPanel.Controls.Add(this.statusLabel);
            this.bgPanel.Controls.Add(this.label6);
            this.bgPanel.Controls.Add(this.counterLabel);
            this.bgPanel.Controls.Add(this.TotalUnitsLabel);
            this.bgPanel.Controls.Add(this.deviceDescriptionLabel);
            this.bgPanel.Controls.Add(this.label2);
            this.bgPanel.Cursor = System.Windows.Forms.Cursors.SizeAll;
            resources.ApplyResources(this.bgPanel, "bgPanel");
            this.bgPanel.Name = "bgPanel";
            this.bgPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onMouseDown);
            this.bgPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.onMouseMove);
            this.bgPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.onMouseUp);
            // 
            // deviceTypeLabel
            // 
            this.deviceTypeLabel.BackColor = System.Drawing.Color.Yellow;
            this.deviceTypeLabel.Cursor = System.Windows.Forms.Cursors.SizeAll;
            resources.ApplyResources(this.deviceTypeLabel, "deviceTypeLabel");
            this.deviceTypeLabel.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.deviceTypeLabel.Name = "deviceTypeLabel";
            this.deviceTypeLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onMouseDown);
            this.deviceTypeLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.onMouseMove);
            this.deviceTypeLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.onMouseUp);
            // 
            // statusLabel
            // 
            resources.ApplyResources(this.statusLabel, "statusLabel");
            this.statusLabel.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onMouseDown);
            this.statusLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.onMouseMove);
            this.statusLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.onMouseUp);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.label6.Name = "label6";
            this.label6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onMouseDown);
            this.label6.MouseMove += new System.Windows.Forms.MouseEventHandler(this.onMouseMove);
            this.label6.MouseUp += new System.Windows.Forms.MouseEventHandler(this.onMouseUp);
            // 
            // counterLabel
            // 
            resources.ApplyResources(this.counterLabel, "counterLabel");
            this.counterLabel.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.counterLabel.Name = "counterLabel";
            this.counterLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onMouseDown);
            this.counterLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.onMouseMove);
            this.counterLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.onMouseUp);
            // 
            // TotalUnitsLabel
            // 
            resources.ApplyResources(this.TotalUnitsLabel, "TotalUnitsLabel");
            this.TotalUnitsLabel.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.TotalUnitsLabel.Name = "TotalUnitsLabel";
            this.TotalUnitsLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onMouseDown);
            this.TotalUnitsLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.onMouseMove);
            this.TotalUnitsLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.onMouseUp);
            // 
            // deviceDescriptionLabel
            // 
            resources.ApplyResources(this.deviceDescriptionLabel, "deviceDescriptionLabel");
            this.deviceDescriptionLabel.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.deviceDescriptionLabel.Name = "deviceDescriptionLabel";
            this.deviceDescriptionLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onMouseDown);
            this.deviceDescriptionLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.onMouseMove);
            this.deviceDescriptionLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.onMouseUp);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.label2.Name = "label2";
            this.label2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onMouseDown);
            this.label2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.onMouseMove);
            this.label2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.onMouseUp);
            // 
            // AutosetupInfoWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = global::DataNetBase.Properties.Resources.yellow_square;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bgPanel);
            this.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutosetupInfoWindow";
            this.Opacity = 0.5;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onMouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.onMouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.onMouseUp);
            this.bgPanel.ResumeLayout(false);
            this.bgPanel.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
