/*
 * Shows a tree of tested devices and, for the selected device, a scrolling list of report rows.
 * ShowReports builds a viewer, adds one node per tester and shows it without blocking. LoadFiles
 * lets the user pick test files and passes every one that loads to ShowReports. Nodes are keyed by
 * the device description name, and a selection finds its tester again by that name.
 */
using AuxiliaryLibrary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorbeRio.Testers.Generic;
using DorbeRio.Definitions.General;

namespace DorbeRio.Forms.Common.Test
{
	public class ReportViewer : Form
	{
		private Tester[] Testers;
		private SplitContainer splitContainer1;
		private TreeView deviceTreeView;
		private System.ComponentModel.IContainer components = null;

		public ReportViewer(Tester[] testers)
		{
			InitializeComponent();
			// The tree shares its image list with ReportViewItem, so result values index the same
			// images.
			deviceTreeView.ImageList = StaticResources.ResultImageList;
			this.Testers = testers;
		}

		public static void ShowReports(IWin32Window owner, params Tester[] testers)
		{
			ReportViewer viewer = new ReportViewer(testers);
			foreach (Tester tester in testers)
			{
				viewer.Add(tester);
			}
			viewer.Show(owner);
		}

		public static void LoadFiles(IWin32Window owner)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.DefaultExt = Tester.TEST_FILE_EXTENSION;
			dialog.Filter = Tester.TEST_FILE_FILTER;
			dialog.Multiselect = true;
			if (dialog.ShowDialog(owner) == DialogResult.OK)
			{
				List<Tester> testers = new List<Tester>();
				foreach (String fileName in dialog.FileNames)
				{
					// Files without the test extension are skipped and failed loads are dropped.
					// The viewer still opens if nothing loaded.
					if (fileName.EndsWith(Tester.TEST_FILE_EXTENSION))
					{
						Tester tester = Tester.Load(fileName);
						if (tester != null)
							testers.Add(tester);
					}
				}
				ShowReports(owner, testers.ToArray());
			}
		}

		private void Add(Tester tester)
		{
			TreeNode node = createTreeNode(tester);
			// A second tester with the same description name replaces the earlier node, so the
			// tree holds one node per name.
			if (deviceTreeView.Nodes.ContainsKey(node.Name))
				deviceTreeView.Nodes.RemoveByKey(node.Name);
			deviceTreeView.Nodes.Add(node);
		}
		TreeNode createTreeNode(Tester tester)
		{
			// The AllPassed value is the image index for both the normal and the selected state.
			int imageKey = (int)tester.AllPassed;
			TreeNode node = new TreeNode(tester.Description.Name, imageKey, imageKey);
			node.Name = tester.Description.Name;
			return node;
		}

		FlowLayoutPanel createReportsFlowLayoutPanel(TreeNode treeNode)
		{
			FlowLayoutPanel flowLayoutPanel = new FlowLayoutPanel();
			flowLayoutPanel.Dock = DockStyle.Fill;
			flowLayoutPanel.AutoScroll = true;
			flowLayoutPanel.Controls.AddRange(createReportViewItems(treeNode));
			return flowLayoutPanel;
		}
		Control[] createReportViewItems(TreeNode treeNode)
		{
			List<Control> items = new List<Control>();
			// With duplicate names, First returns the earliest tester in the array.
			Tester tester = Testers.First(x => x.Description.Name == treeNode.Name);
			// The device description comes first, followed by one row for each test from
			// GetTesters.
			items.Add(new ReportViewItem(tester.Description));
			foreach (TestTemplate t in tester.GetTesters())
			{
				items.Add(new ReportViewItem(t));
			}
			return items.ToArray();
		}

		private void deviceTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// The rows are rebuilt on every selection and replace the previous panel.
			FlowLayoutPanel layoutPanel = createReportsFlowLayoutPanel(e.Node);
			splitContainer1.Panel2.Controls.Clear();
			splitContainer1.Panel2.Controls.Add(layoutPanel);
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
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.deviceTreeView = new System.Windows.Forms.TreeView();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.deviceTreeView);
			this.splitContainer1.Size = new System.Drawing.Size(547, 397);
			this.splitContainer1.SplitterDistance = 182;
			this.splitContainer1.TabIndex = 0;
			// 
			// deviceTreeView
			// 
			this.deviceTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.deviceTreeView.Location = new System.Drawing.Point(0, 0);
			this.deviceTreeView.Name = "deviceTreeView";
			this.deviceTreeView.Size = new System.Drawing.Size(182, 397);
			this.deviceTreeView.TabIndex = 0;
			this.deviceTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.deviceTreeView_AfterSelect);
			// 
			// ReportViewer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(547, 397);
			this.Controls.Add(this.splitContainer1);
			this.Name = "ReportViewer";
			this.Text = "ReportViewer";
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
