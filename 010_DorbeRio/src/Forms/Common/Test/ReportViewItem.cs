/*
 * A report row showing a status image docked left, a bold header and a body text. A
 * DeviceDescription gives a row with no image; a TestTemplate's Passed result chooses the image.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DorbeRio.Testers.Generic;
using DorbeRio.Definitions.General;

namespace DorbeRio.Forms.Common.Test
{
	public class ReportViewItem : UserControl
	{
		ResultEnum status;
		private PictureBox statusPictureBox;
		private Label headerLabel;
		private Label bodyLabel;
		private System.ComponentModel.IContainer components = null;

		public ResultEnum Status
		{
			get { return status; }
			private set
			{
				status = value;
				// The result value is used directly as the index into the shared ResultImageList;
				// NONE clears the image.
				statusPictureBox.Image = value == ResultEnum.NONE ?
					null :
					StaticResources.ResultImageList.Images[(int)value];
			}
		}
		public string Header
		{
			get { return headerLabel.Text; }
			set { headerLabel.Text = value; }
		}
		public string Body
		{
			get { return bodyLabel.Text; }
			set { bodyLabel.Text = value; }
		}

		/// <summary>
		/// Only the public constructors use this one, to build the controls first.
		/// </summary>
		private ReportViewItem()
		{
			InitializeComponent();
		}

		public ReportViewItem(DeviceDescription description)
			: this()
		{
			Status = ResultEnum.NONE;
			Header = description.Name;
			Body = description.Details;
		}
		public ReportViewItem(TestTemplate test)
			: this()
		{
			Status = test.Passed;
			this.Header = test.Text;
			Body = test.Details;
		}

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
			this.statusPictureBox = new System.Windows.Forms.PictureBox();
			this.headerLabel = new System.Windows.Forms.Label();
			this.bodyLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.statusPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// statusPictureBox
			// 
			this.statusPictureBox.Dock = System.Windows.Forms.DockStyle.Left;
			this.statusPictureBox.Location = new System.Drawing.Point(0, 0);
			this.statusPictureBox.Name = "statusPictureBox";
			this.statusPictureBox.Size = new System.Drawing.Size(48, 108);
			this.statusPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.statusPictureBox.TabIndex = 0;
			this.statusPictureBox.TabStop = false;
			// 
			// headerLabel
			// 
			this.headerLabel.AutoSize = true;
			this.headerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
			this.headerLabel.ForeColor = System.Drawing.Color.DimGray;
			this.headerLabel.Location = new System.Drawing.Point(54, 9);
			this.headerLabel.Name = "headerLabel";
			this.headerLabel.Size = new System.Drawing.Size(47, 15);
			this.headerLabel.TabIndex = 1;
			this.headerLabel.Text = "label1";
			// 
			// bodyLabel
			// 
			this.bodyLabel.Location = new System.Drawing.Point(66, 33);
			this.bodyLabel.Name = "bodyLabel";
			this.bodyLabel.Size = new System.Drawing.Size(280, 75);
			this.bodyLabel.TabIndex = 2;
			this.bodyLabel.Text = "label2";
			// 
			// ReportViewItem
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.bodyLabel);
			this.Controls.Add(this.headerLabel);
			this.Controls.Add(this.statusPictureBox);
			this.Name = "ReportViewItem";
			this.Size = new System.Drawing.Size(349, 108);
			((System.ComponentModel.ISupportInitialize)(this.statusPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
