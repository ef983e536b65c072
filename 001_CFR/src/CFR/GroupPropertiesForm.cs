/*
 * Lets a user create a new group or edit an existing group's privileges, shown as a tree of
 * checkable nodes sorted into program sections. On load the group table is filled over ODBC and
 * the tree is built, with each checkable node stored in PrivilegesTreeNodeArray at its privilege
 * code. When editing, each '1' in the group's stored string checks the node whose code equals that
 * character's position. On OK the checked states are turned back into a string with the same
 * layout, written through the same data adapter, and an action record is logged. Closing the form
 * releases the adapter and the table.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Odbc;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace CFR
{
    #region GroupPropertiesForm class definitions

    /// <summary>
    /// A dialog whose mode is set by its constructor argument: a null group name opens it for
    /// adding, and any other value opens it for editing. DialogResult is set to OK whenever the
    /// save logic runs to its end. An edit that changes nothing closes the form without OK.
    /// </summary>
    internal class GroupPropertiesForm : Form
    {
        #region Constructor

        /// <summary>
        /// Only reads the shared database object and the icon from CFRSettingsFile. No database
        /// access happens here; the table is loaded later, in the Load handler.
        /// </summary>
        public GroupPropertiesForm(string GroupName)
        {
            CFRDB = CFRSettingsFile.CFRDB;

            // A null name selects add mode. Any non-null value, even an empty string, selects edit
            // mode and is later looked up by FindGroup.
            if (GroupName == null)
                AddNewGroup = true;
            else
                AddNewGroup = false;

            // Kept for the whole life of the form: it is shown in the locked name box, used to
            // find the stored row, and compared with the administrator group name in
            // CreatePrivilegeString. In add mode it stays null, so the administrator rules never
            // apply to a new group.
            this.GroupName = GroupName;

            // Required for Windows Form Designer support
            InitializeComponent();
            this.Icon = CFRSettingsFile.SoftwareIcon;
        }

        #endregion

        #region Windows Win32 API calls

        /// <summary>
        /// Used only with TVM_SETITEM to change a node's state bits directly, because TreeView has
        /// no per-node property that removes a checkbox.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref TVITEM lParam);

        /// <summary>
        /// TV_FIRST is the base of the tree-view message range (0x1100). TVM_SETITEM = 4352 + 63 =
        /// 4415 is the Unicode form of the set-item message, which matches the CharSet.Auto string
        /// marshalling on Unicode Windows.
        /// </summary>
        private const int TV_FIRST = 4352;
        private const int TVM_SETITEM = (TV_FIRST + 63);
        /// <summary>
        /// TVIF_STATE tells the control that only state and stateMask are valid.
        /// TVIS_STATEIMAGEMASK selects bits 12 to 15, which hold the state image index, that is,
        /// the checkbox picture.
        /// </summary>
        private const int TVIF_STATE = 8;
        private const int TVIS_STATEIMAGEMASK = 0xF000;


        /// <summary>
        /// Managed copy of the Win32 tree-view item record. The field order and types must stay as
        /// they are, because the struct is passed by reference to SendMessage and the control reads
        /// it with the native layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Auto)]
        private struct TVITEM
        {
            public int mask;
            /// <summary>
            /// Native handle of the node being changed, taken from TreeNode.Handle.
            /// </summary>
            public IntPtr hItem;
            public int state;
            public int stateMask;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }
        #endregion

        #region Local functions
        /// <summary>
        /// Sets the node's state image index to zero so that no checkbox is drawn, while the node's
        /// Checked property can still be set from code. The node must already be in the tree so
        /// that it has a native handle; every caller here adds the node before hiding its box.
        /// </summary>
        private void HideCheckBox(TreeView tvw, TreeNode node)
        {
            TVITEM tvi = new TVITEM();
            tvi.hItem = node.Handle;
            // Only the bits under stateMask are changed, so the node's text, images and children
            // stay as they are.
            tvi.mask = TVIF_STATE;
            tvi.stateMask = TVIS_STATEIMAGEMASK;
            // Zero in bits 12 to 15 means "no state image", so the box disappears rather than
            // showing as unchecked.
            tvi.state = 0;
            // SendMessage is synchronous, so the box is already gone when the next node is added.
            IntPtr res = SendMessage(tvw.Handle, TVM_SETITEM, IntPtr.Zero, ref tvi);
        }

        #endregion

        #region Database functions

        /// <summary>
        /// On a reload, the existing adapter refills the same table. Otherwise the adapter and
        /// table are created once from the common groups query and kept for saving. Errors are
        /// reported, and GroupTable can stay null.
        /// </summary>
        private void LoadGroupTable()
        {
            try
            {
                if (GroupTableDataAdapter != null && null != GroupTable)
                {
                    // Fill appends rows to a table that has no primary key, so clearing first
                    // keeps a reload from duplicating every group.
                    GroupTable.Clear();
                    int iNbr = GroupTableDataAdapter.Fill(GroupTable);
                }
                else
                {
                    // The same query text is used both to find groups and, through
                    // OdbcCommandBuilder in OKFormButton_Click, to generate the insert and update
                    // statements. For the builder to work it has to select from a single table and
                    // return a key column.
                    string strDataBaseRequest = DataBaseTable.CommonGroupsQuery;
                    OdbcCommand GroupTableCommand = new OdbcCommand(strDataBaseRequest, CFRDB.DataBaseConnection);
                    //
                    GroupTableDataAdapter = new OdbcDataAdapter(strDataBaseRequest, CFRDB.DataBaseConnection);
                    GroupTableDataAdapter.SelectCommand = GroupTableCommand;
                    // The table is kept in a field so that rows found by FindGroup belong to the
                    // same table the adapter later saves.
                    GroupTable = new System.Data.DataTable();
                    int iNbr = GroupTableDataAdapter.Fill(GroupTable);
                }
            }
            catch (Exception ex)
            {
                // After a failure GroupTable may be null or empty. Later lookups then find
                // nothing, so a group being edited opens with no boxes checked.
                MessageBox.Show(ex.Message, CFRSettingsFile.ProductName);
            }
        }

        /// <summary>
        /// Leaves GroupDataRow null when there is no match or on any error, and callers read null
        /// as "group not found". Single quotes are doubled so the name stays inside the filter
        /// literal. Only the first match is kept.
        /// </summary>
        private void FindGroup(string SearchedGroupName)
        {
            try
            {
                // Reset first, so that a failed Select, including one on a null GroupTable that
                // throws into the empty catch, also reports "not found".
                GroupDataRow = null;
                //find the record in the table
                DataRow[] GroupDataRowArray = GroupTable.Select(DataBaseTable.GroupGroupName + " = '" + SearchedGroupName.Replace("'", "''") + "'");

                //if found
                if (GroupDataRowArray != null)
                {
                    if (GroupDataRowArray.Length > 0)
                    {
                        GroupDataRow = GroupDataRowArray[0];
                    }
                }

            }
            catch (Exception)
            {
            }

        }
        #endregion

        #region Form functions

        /// <summary>
        /// Order matters: the table must be filled before the tree is built, because in edit mode
        /// building the tree looks up the group's row in order to check its boxes.
        /// </summary>
        private void GroupPropertiesForm_Load(object sender, EventArgs e)
        {
            LoadGroupTable();
            InitializePrivilegesTree();
        }

        /// <summary>
        /// Adds the Data Suite branch. Each AddGroupTreeNode call creates a section heading without
        /// a checkbox, and each AddNewCheckBoxTreeNode call adds one checkable privilege whose
        /// number is its fixed character position in the stored string. This branch uses codes 100
        /// to 166 with no gaps. The same label text also appears under other branches with a
        /// different code, so privileges are told apart by code, not by label.
        /// </summary>
        private void InitializeDataSuitePrivilegesTree(TreeNode DataSuiteTreeNode)
        {
            //First process section
            TreeNode FirstProcessTreeNode = AddGroupTreeNode(DataSuiteTreeNode, CFRSettingsFile.DatPassSettings.GetString("FirstProcessStr"), 3);
            AddNewCheckBoxTreeNode(FirstProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("WetDataFilesStr"), 100);
            AddNewCheckBoxTreeNode(FirstProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("RelativeHumidityStr"), 101);
            AddNewCheckBoxTreeNode(FirstProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("WeatherStationWspeedStr"), 102);
            AddNewCheckBoxTreeNode(FirstProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("PressureStr"), 103);
            AddNewCheckBoxTreeNode(FirstProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("TemperatureStr"), 104);
            AddNewCheckBoxTreeNode(FirstProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("TransparencyStr"), 105);
            AddNewCheckBoxTreeNode(FirstProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("CoefficientKStr"), 106);
            AddNewCheckBoxTreeNode(FirstProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("SaveFirstDaysStr"), 107);

            //Detectors test
            TreeNode DetectorsTestTreeNode = AddGroupTreeNode(DataSuiteTreeNode, CFRSettingsFile.DatPassSettings.GetString("DetectorsTestStr"), 3);
            AddNewCheckBoxTreeNode(DetectorsTestTreeNode, CFRSettingsFile.DatPassSettings.GetString("HmsFilesStr"), 108);
            AddNewCheckBoxTreeNode(DetectorsTestTreeNode, CFRSettingsFile.DatPassSettings.GetString("CorrelationStr"), 109);

            //Second process section
            TreeNode SecondProcessTreeNode = AddGroupTreeNode(DataSuiteTreeNode, CFRSettingsFile.DatPassSettings.GetString("SecondProcessStr"), 3);
            AddNewCheckBoxTreeNode(SecondProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("ToleranceStr"), 110);
            AddNewCheckBoxTreeNode(SecondProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("BackButtonStr"), 111);
            AddNewCheckBoxTreeNode(SecondProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("PenultimateRawFileStr"), 112);
            AddNewCheckBoxTreeNode(SecondProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("UltimateRawFileStr"), 113);
            AddNewCheckBoxTreeNode(SecondProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("TwoWaysConesStr"), 114);
            AddNewCheckBoxTreeNode(SecondProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("CleaningTransparencyStr"), 115);

            //Cleaning
            TreeNode CleaningTreeNode = AddGroupTreeNode(DataSuiteTreeNode, CFRSettingsFile.DatPassSettings.GetString("CleaningStr"), 3);
            AddNewCheckBoxTreeNode(CleaningTreeNode, CFRSettingsFile.DatPassSettings.GetString("CleaningWeatherStationWspeedStr"), 116);
            AddNewCheckBoxTreeNode(CleaningTreeNode, CFRSettingsFile.DatPassSettings.GetString("CleaningHmsFilesStr"), 117);
            AddNewCheckBoxTreeNode(CleaningTreeNode, CFRSettingsFile.DatPassSettings.GetString("CleaningBackButtonStr"), 118);
            // This node's checkbox is hidden as soon as it is added, yet the node still holds code
            // 119. With no box to click, its Checked value comes only from the stored string at
            // load, so position 119 is written back as it was read.
            TreeNode CalibratePenultimateTreeNode = AddNewCheckBoxTreeNode(CleaningTreeNode, CFRSettingsFile.DatPassSettings.GetString("CalibratePenultimateStr"), 119);
            HideCheckBox(PrivilegesTreeView, CalibratePenultimateTreeNode);

            //Calibrating LicelFiles
            TreeNode CalibratingLicelFilesTreeNode = AddGroupTreeNode(DataSuiteTreeNode, CFRSettingsFile.DatPassSettings.GetString("CalibrateLicelFilesStr"), 3);
            AddNewCheckBoxTreeNode(CalibratingLicelFilesTreeNode, CFRSettingsFile.DatPassSettings.GetString("CalibrateCorrectionBlindRange"), 120);
            AddNewCheckBoxTreeNode(CalibratingLicelFilesTreeNode, CFRSettingsFile.DatPassSettings.GetString("CalibrateExtinctionStr"), 121);
            AddNewCheckBoxTreeNode(CalibratingLicelFilesTreeNode, CFRSettingsFile.DatPassSettings.GetString("CalibrateRamanDepolarizationStr"), 122);
            AddNewCheckBoxTreeNode(CalibratingLicelFilesTreeNode, CFRSettingsFile.DatPassSettings.GetString("CalibrateConfigLicelStr"), 123);
            AddNewCheckBoxTreeNode(CalibratingLicelFilesTreeNode, CFRSettingsFile.DatPassSettings.GetString("CalibrateBackButtonStr"), 124);
            AddNewCheckBoxTreeNode(CalibratingLicelFilesTreeNode, CFRSettingsFile.DatPassSettings.GetString("FitMinimumStr"), 125);

            //Fit Altitude Range
            TreeNode FitAltitudeRangeTreeNode = AddGroupTreeNode(DataSuiteTreeNode, CFRSettingsFile.DatPassSettings.GetString("FitAltitudeRangeStr"), 3);
            AddNewCheckBoxTreeNode(FitAltitudeRangeTreeNode, CFRSettingsFile.DatPassSettings.GetString("FitMaximumStr"), 126);
            AddNewCheckBoxTreeNode(FitAltitudeRangeTreeNode, CFRSettingsFile.DatPassSettings.GetString("FitOkButton"), 127);
            AddNewCheckBoxTreeNode(FitAltitudeRangeTreeNode, CFRSettingsFile.DatPassSettings.GetString("ProfileChannelSelectionStr"), 128);

            //Profile
            TreeNode FitProfileTreeNode = AddGroupTreeNode(DataSuiteTreeNode, CFRSettingsFile.DatPassSettings.GetString("ProfileStr"), 3);
            AddNewCheckBoxTreeNode(FitProfileTreeNode, CFRSettingsFile.DatPassSettings.GetString("ProfileDeselectChannelsStr"), 129);
            AddNewCheckBoxTreeNode(FitProfileTreeNode, CFRSettingsFile.DatPassSettings.GetString("ProfileRawProfilesStr"), 130);
            AddNewCheckBoxTreeNode(FitProfileTreeNode, CFRSettingsFile.DatPassSettings.GetString("ProfileShowEachProfileStr"), 131);
            AddNewCheckBoxTreeNode(FitProfileTreeNode, CFRSettingsFile.DatPassSettings.GetString("ProfileRecursiveFitStr"), 132);
            AddNewCheckBoxTreeNode(FitProfileTreeNode, CFRSettingsFile.DatPassSettings.GetString("ErrorProfileChannelSelectionStr"), 133);
            AddNewCheckBoxTreeNode(FitProfileTreeNode, CFRSettingsFile.DatPassSettings.GetString("ErrorProfileDeselectChannelsStr"), 134);
            AddNewCheckBoxTreeNode(FitProfileTreeNode, CFRSettingsFile.DatPassSettings.GetString("ErrorProfileRemoveAverageErrStr"), 135);
            AddNewCheckBoxTreeNode(FitProfileTreeNode, CFRSettingsFile.DatPassSettings.GetString("TrendDeselectChannelsStr"), 136);
            AddNewCheckBoxTreeNode(FitProfileTreeNode, CFRSettingsFile.DatPassSettings.GetString("TrendMovingAverageWindowStr"), 137);

            //Err. Prof.
            TreeNode FitErrorProfileTreeNode = AddGroupTreeNode(DataSuiteTreeNode, CFRSettingsFile.DatPassSettings.GetString("ErrorProfileStr"), 3);
            AddNewCheckBoxTreeNode(FitErrorProfileTreeNode, CFRSettingsFile.DatPassSettings.GetString("TrendRemoveAverageErrStr"), 138);
            AddNewCheckBoxTreeNode(FitErrorProfileTreeNode, CFRSettingsFile.DatPassSettings.GetString("ExtinctionPenultimateStr"), 139);
            AddNewCheckBoxTreeNode(FitErrorProfileTreeNode, CFRSettingsFile.DatPassSettings.GetString("ExtinctionMedianStr"), 140);
            AddNewCheckBoxTreeNode(FitErrorProfileTreeNode, CFRSettingsFile.DatPassSettings.GetString("ExtinctionCorrectionBlindRange"), 141);
            AddNewCheckBoxTreeNode(FitErrorProfileTreeNode, CFRSettingsFile.DatPassSettings.GetString("ExtinctionMinimumOfReferenceStr"), 142);
            AddNewCheckBoxTreeNode(FitErrorProfileTreeNode, CFRSettingsFile.DatPassSettings.GetString("ExtinctionDisplayChartsStr"), 143);
            AddNewCheckBoxTreeNode(FitErrorProfileTreeNode, CFRSettingsFile.DatPassSettings.GetString("ExtinctionDisplayInfoStr"), 144);
            AddNewCheckBoxTreeNode(FitErrorProfileTreeNode, CFRSettingsFile.DatPassSettings.GetString("ExtinctionBackButtonStr"), 145);

            //Trend
            TreeNode FitTrendTreeNode = AddGroupTreeNode(DataSuiteTreeNode, CFRSettingsFile.DatPassSettings.GetString("TrendStr"), 3);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("ExtinctionRescoringButtonStr"), 146);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("RamanNCorrectionBlindRange"), 147);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("RamanNChartsStr"), 148);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("RamanNDarkSignalCorrectionStr"), 149);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("LidarRatioMinPollStr"), 150);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("LidarRatioMinRamanStr"), 151);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("LidarRatioChartsStr"), 152);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("LidarRatioPollutionExtinctionMethodStr"), 153);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("LidarRatioPollutionRamanMethodStr"), 154);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("LidarRatioOpticalDepthStr"), 155);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("LidarRatioAncillaryDataFileStr"), 156);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("DepolarizationCorrectionDeadTime"), 157);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("ExtinctionCorrectionBlindRange"), 158);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("DepolarizationCorrectionBlindRange"), 159);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("DepolarizationDarkSignalCorrectionStr"), 160);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("DepolarizationSmoothingWindowLengthStr"), 161);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("DepolarizationChartsStr"), 162);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("DepolarizationAncillaryDataFileStr"), 163);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("StartButtonStr"), 164);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("AdmrchvButtonStr"), 165);
            AddNewCheckBoxTreeNode(FitTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("ShortCommentButtonStr"), 166);
        }

        /// <summary>
        /// Rebuilds the whole tree from scratch, first the four roots and then their branches, so
        /// that PrivilegesTreeNodeArray[N] holds the node for privilege code N. The codes used are
        /// 0 to 42, 48 to 82 and 100 to 166. Codes 43 to 47, 83 to 99 and 167 to 249 get no node,
        /// so they are always saved as '0'. In edit mode the method then checks nodes from the
        /// stored string.
        /// </summary>
        private void InitializePrivilegesTree()
        {
            //clear the tree
            PrivilegesTreeView.Nodes.Clear();
            //root nodes
            TreeNode DatPassTreeNode = new TreeNode("DAT pass", 0, 0);
            // The two numbers are the imageList1 indexes for the normal and the selected image.
            TreeNode DataSuiteTreeNode = new TreeNode("Data Suite", 3, 3);
            TreeNode Fit2DTreeNode = new TreeNode("Fit-2D", 2, 2);
            TreeNode MiscelaneousNode = new TreeNode("Miscelaneous", 1, 1);

            //
            //add the root nodes to the tree
            int iDatPassNode = PrivilegesTreeView.Nodes.Add(DatPassTreeNode);
            int iDataSuiteNode = PrivilegesTreeView.Nodes.Add(DataSuiteTreeNode);
            int iFit2DNode = PrivilegesTreeView.Nodes.Add(Fit2DTreeNode);
            int iMiscelaneousNode = PrivilegesTreeView.Nodes.Add(MiscelaneousNode);

            HideCheckBox(PrivilegesTreeView, DatPassTreeNode);
            HideCheckBox(PrivilegesTreeView, DataSuiteTreeNode);
            HideCheckBox(PrivilegesTreeView, Fit2DTreeNode);
            HideCheckBox(PrivilegesTreeView, MiscelaneousNode);

            //Miscelaneous section
            TreeNode MiscelaneousPreferencesTreeNode = AddGroupTreeNode(MiscelaneousNode, CFRSettingsFile.DatPassSettings.GetString("PreferencesStr"), 1);
            AddNewCheckBoxTreeNode(MiscelaneousPreferencesTreeNode, CFRSettingsFile.DatPassSettings.GetString("DatPassStr"), 0);
            AddNewCheckBoxTreeNode(MiscelaneousPreferencesTreeNode, CFRSettingsFile.DatPassSettings.GetString("Fit2DStr"), 1);
            AddNewCheckBoxTreeNode(MiscelaneousPreferencesTreeNode, CFRSettingsFile.DatPassSettings.GetString("PreferencesMiscelaneousStr"), 2);
            AddNewCheckBoxTreeNode(MiscelaneousPreferencesTreeNode, CFRSettingsFile.DatPassSettings.GetString("PreferencesReportStr"), 3);
            // The nodes for codes 4 and 5 are kept in variables because, for the administrator
            // group, their boxes are hidden further down and both are always saved as checked.
            TreeNode DatPassDataSuiteTreeNode = AddNewCheckBoxTreeNode(DatPassTreeNode, CFRSettingsFile.DatPassSettings.GetString("PreferencesDataSuiteStr"), 4);
            TreeNode DatPassOmitsTreeNode = AddNewCheckBoxTreeNode(DatPassTreeNode, CFRSettingsFile.DatPassSettings.GetString("PreferencesOmitsStr"), 5);
            AddNewCheckBoxTreeNode(MiscelaneousPreferencesTreeNode, CFRSettingsFile.DatPassSettings.GetString("DataBaseAdmrchvStr"), 6);
            AddNewCheckBoxTreeNode(MiscelaneousPreferencesTreeNode, CFRSettingsFile.DatPassSettings.GetString("DataBaseDataManipulationRuleStr"), 7);
            AddNewCheckBoxTreeNode(MiscelaneousPreferencesTreeNode, CFRSettingsFile.DatPassSettings.GetString("UpdateMedianReferenceStrStr"), 8);
            AddNewCheckBoxTreeNode(MiscelaneousPreferencesTreeNode, CFRSettingsFile.DatPassSettings.GetString("UpdateMinimumUsedStr"), 9);
            AddNewCheckBoxTreeNode(MiscelaneousPreferencesTreeNode, CFRSettingsFile.DatPassSettings.GetString("DatasuiteLicelToLicelScansStr"), 10);

            TreeNode MiscelaneousAboutTreeNode = AddGroupTreeNode(MiscelaneousNode, CFRSettingsFile.DatPassSettings.GetString("AboutStr"), 1);
            AddNewCheckBoxTreeNode(MiscelaneousAboutTreeNode, CFRSettingsFile.DatPassSettings.GetString("DatasuiteLicelToLicelSGStr"), 11);
            AddNewCheckBoxTreeNode(MiscelaneousAboutTreeNode, CFRSettingsFile.DatPassSettings.GetString("DatasuiteLicelToLicelAdvancedStr"), 12);
            AddNewCheckBoxTreeNode(MiscelaneousAboutTreeNode, CFRSettingsFile.DatPassSettings.GetString("LidarRatioPollutionExtinctionMethodStr"), 13);
            AddNewCheckBoxTreeNode(MiscelaneousAboutTreeNode, CFRSettingsFile.DatPassSettings.GetString("DepolarizationCorrectionDeadTime"), 14);
            AddNewCheckBoxTreeNode(MiscelaneousAboutTreeNode, CFRSettingsFile.DatPassSettings.GetString("LidarRatioOpticalDepthStr"), 15);
            AddNewCheckBoxTreeNode(MiscelaneousAboutTreeNode, CFRSettingsFile.DatPassSettings.GetString("ClearDataFormatErrorsStr"), 16);
            AddNewCheckBoxTreeNode(MiscelaneousAboutTreeNode, CFRSettingsFile.DatPassSettings.GetString("CreateLicelDBInputStr"), 17);
            AddNewCheckBoxTreeNode(MiscelaneousAboutTreeNode, CFRSettingsFile.DatPassSettings.GetString("CFRMiscTestModeStr"), 18);
            AddNewCheckBoxTreeNode(MiscelaneousAboutTreeNode, CFRSettingsFile.DatPassSettings.GetString("DatPassTestModeStr"), 19);

            AddNewCheckBoxTreeNode(MiscelaneousPreferencesTreeNode, CFRSettingsFile.DatPassSettings.GetString("ProgramSoftwareStr"), 20);
            AddNewCheckBoxTreeNode(MiscelaneousPreferencesTreeNode, CFRSettingsFile.DatPassSettings.GetString("ProgramDatPassStr"), 21);
            AddNewCheckBoxTreeNode(MiscelaneousPreferencesTreeNode, CFRSettingsFile.DatPassSettings.GetString("ProgramOmpsStr"), 22);
            AddNewCheckBoxTreeNode(MiscelaneousPreferencesTreeNode, CFRSettingsFile.DatPassSettings.GetString("DataEntryStr"), 23);
            AddNewCheckBoxTreeNode(MiscelaneousPreferencesTreeNode, CFRSettingsFile.DatPassSettings.GetString("DataBaseImportTextStr"), 24);
            AddNewCheckBoxTreeNode(DatPassTreeNode, CFRSettingsFile.DatPassSettings.GetString("DataBaseExportTextStr"), 25);

            //Fit2D
            TreeNode Fit2DFirstProcessTreeNode = AddGroupTreeNode(Fit2DTreeNode, CFRSettingsFile.DatPassSettings.GetString("FirstProcessStr"), 2);
            AddNewCheckBoxTreeNode(Fit2DFirstProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("WetDataFilesStr"), 26);
            AddNewCheckBoxTreeNode(Fit2DFirstProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("RelativeHumidityStr"), 27);
            AddNewCheckBoxTreeNode(Fit2DFirstProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("WeatherStationWspeedStr"), 28);
            AddNewCheckBoxTreeNode(Fit2DFirstProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("PressureStr"), 29);
            AddNewCheckBoxTreeNode(Fit2DFirstProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("DataBaseCloseStr"), 30);

            TreeNode Fit2DOperationsTreeNode = AddGroupTreeNode(Fit2DTreeNode, CFRSettingsFile.DatPassSettings.GetString("Fit2DOperationsStr"), 2);
            AddNewCheckBoxTreeNode(Fit2DOperationsTreeNode, CFRSettingsFile.DatPassSettings.GetString("TrendRemoveAverageErrStr"), 31);
            AddNewCheckBoxTreeNode(Fit2DOperationsTreeNode, CFRSettingsFile.DatPassSettings.GetString("ExtinctionPenultimateStr"), 32);
            AddNewCheckBoxTreeNode(Fit2DOperationsTreeNode, CFRSettingsFile.DatPassSettings.GetString("Fit2DFileOpenStr"), 33);
            AddNewCheckBoxTreeNode(Fit2DOperationsTreeNode, CFRSettingsFile.DatPassSettings.GetString("Fit2DFileOpenedStr"), 34);
            AddNewCheckBoxTreeNode(Fit2DOperationsTreeNode, CFRSettingsFile.DatPassSettings.GetString("Fit2DFileClearStr"), 35);

            TreeNode Fit2DSecondProcessTreeNode = AddGroupTreeNode(Fit2DTreeNode, CFRSettingsFile.DatPassSettings.GetString("SecondProcessStr"), 2);
            AddNewCheckBoxTreeNode(Fit2DSecondProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("ToleranceStr"), 36);
            AddNewCheckBoxTreeNode(Fit2DSecondProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("BackButtonStr"), 37);
            AddNewCheckBoxTreeNode(Fit2DSecondProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("Fit2DFileExitStr"), 38);
            AddNewCheckBoxTreeNode(Fit2DSecondProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("Fit2DOperationsSubtractStr"), 39);
            AddNewCheckBoxTreeNode(Fit2DSecondProcessTreeNode, CFRSettingsFile.DatPassSettings.GetString("CleaningTransparencyStr"), 40);

            TreeNode Fit2DCalibratingTreeNode = AddGroupTreeNode(Fit2DTreeNode, CFRSettingsFile.DatPassSettings.GetString("CalibrateLicelFilesStr"), 2);
            AddNewCheckBoxTreeNode(Fit2DCalibratingTreeNode, CFRSettingsFile.DatPassSettings.GetString("CalibrateCorrectionBlindRange"), 41);
            AddNewCheckBoxTreeNode(Fit2DCalibratingTreeNode, CFRSettingsFile.DatPassSettings.GetString("CalibrateExtinctionStr"), 42);

            TreeNode Fit2DFitAltitudeRangeTreeNode = AddGroupTreeNode(Fit2DTreeNode, CFRSettingsFile.DatPassSettings.GetString("FitAltitudeRangeStr"), 2);
            AddNewCheckBoxTreeNode(Fit2DFitAltitudeRangeTreeNode, CFRSettingsFile.DatPassSettings.GetString("FitMaximumStr"), 48);
            AddNewCheckBoxTreeNode(Fit2DFitAltitudeRangeTreeNode, CFRSettingsFile.DatPassSettings.GetString("FitOkButton"), 49);
            AddNewCheckBoxTreeNode(Fit2DFitAltitudeRangeTreeNode, CFRSettingsFile.DatPassSettings.GetString("ProfileChannelSelectionStr"), 50);

            TreeNode Fit2DTrendTreeNode = AddGroupTreeNode(Fit2DTreeNode, CFRSettingsFile.DatPassSettings.GetString("TrendStr"), 2);
            AddNewCheckBoxTreeNode(Fit2DTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("LidarRatioPollutionExtinctionMethodStr"), 51);
            AddNewCheckBoxTreeNode(Fit2DTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("Fit2DOperationsDivideByConstantStr"), 52);
            AddNewCheckBoxTreeNode(Fit2DTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("LidarRatioMinPollStr"), 53);
            AddNewCheckBoxTreeNode(Fit2DTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("RamanNCorrectionBlindRange"), 54);
            AddNewCheckBoxTreeNode(Fit2DTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("ExtinctionRescoringButtonStr"), 55);
            AddNewCheckBoxTreeNode(Fit2DTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("LidarRatioAncillaryDataFileStr"), 56);
            AddNewCheckBoxTreeNode(Fit2DTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("RamanNChartsStr"), 57);
            AddNewCheckBoxTreeNode(Fit2DTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("RamanNDarkSignalCorrectionStr"), 58);
            AddNewCheckBoxTreeNode(Fit2DTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("LidarRatioChartsStr"), 59);
            AddNewCheckBoxTreeNode(Fit2DTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("LidarRatioOpticalDepthStr"), 60);
            AddNewCheckBoxTreeNode(Fit2DTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("DepolarizationCorrectionDeadTime"), 61);
            AddNewCheckBoxTreeNode(Fit2DTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("ExtinctionCorrectionBlindRange"), 62);
            AddNewCheckBoxTreeNode(Fit2DTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("DepolarizationCorrectionBlindRange"), 63);
            AddNewCheckBoxTreeNode(Fit2DTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("DepolarizationDarkSignalCorrectionStr"), 64);
            AddNewCheckBoxTreeNode(Fit2DTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("DepolarizationSmoothingWindowLengthStr"), 65);
            AddNewCheckBoxTreeNode(Fit2DTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("DepolarizationChartsStr"), 66);

            TreeNode Fit2DSubtractTreeNode = AddGroupTreeNode(Fit2DTreeNode, CFRSettingsFile.DatPassSettings.GetString("Fit2DOperationsSubtractStr"), 2);
            AddNewCheckBoxTreeNode(Fit2DSubtractTreeNode, CFRSettingsFile.DatPassSettings.GetString("Fit2DOperationsDivideByIndependentStr"), 67);
            AddNewCheckBoxTreeNode(Fit2DSubtractTreeNode, CFRSettingsFile.DatPassSettings.GetString("Fit2DOperationsRestoreStr"), 68);
            AddNewCheckBoxTreeNode(Fit2DSubtractTreeNode, CFRSettingsFile.DatPassSettings.GetString("ProfileShowEachProfileStr"), 69);

            AddNewCheckBoxTreeNode(Fit2DTreeNode, CFRSettingsFile.DatPassSettings.GetString("LidarRatioMinRamanStr"), 70);
            AddNewCheckBoxTreeNode(Fit2DTreeNode, CFRSettingsFile.DatPassSettings.GetString("ProfileDeselectChannelsStr"), 71);
            AddNewCheckBoxTreeNode(Fit2DTreeNode, CFRSettingsFile.DatPassSettings.GetString("ProfileRawProfilesStr"), 72);
            AddNewCheckBoxTreeNode(Fit2DTreeNode, CFRSettingsFile.DatPassSettings.GetString("Fit2DFitLinearStr"), 73);
            AddNewCheckBoxTreeNode(Fit2DTreeNode, CFRSettingsFile.DatPassSettings.GetString("ErrorProfileChannelSelectionStr"), 74);

            AddNewCheckBoxTreeNode(Fit2DCalibratingTreeNode, CFRSettingsFile.DatPassSettings.GetString("CalibrateRamanDepolarizationStr"), 75);
            AddNewCheckBoxTreeNode(Fit2DCalibratingTreeNode, CFRSettingsFile.DatPassSettings.GetString("CalibrateConfigLicelStr"), 76);
            AddNewCheckBoxTreeNode(Fit2DCalibratingTreeNode, CFRSettingsFile.DatPassSettings.GetString("CalibrateBackButtonStr"), 77);
            AddNewCheckBoxTreeNode(Fit2DCalibratingTreeNode, CFRSettingsFile.DatPassSettings.GetString("FitMinimumStr"), 78);

            AddNewCheckBoxTreeNode(Fit2DTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("DepolarizationAncillaryDataFileStr"), 79);
            AddNewCheckBoxTreeNode(Fit2DTrendTreeNode, CFRSettingsFile.DatPassSettings.GetString("Fit2DFitLinearFitLogFunctionStr"), 80);

            AddNewCheckBoxTreeNode(Fit2DTreeNode, CFRSettingsFile.DatPassSettings.GetString("Fit2DParametersStr"), 81);
            AddNewCheckBoxTreeNode(Fit2DTreeNode, CFRSettingsFile.DatPassSettings.GetString("Fit2DOpenInEditorStr"), 82);
            
            //
            InitializeDataSuitePrivilegesTree(DataSuiteTreeNode);

            //collapse all the nodes
            PrivilegesTreeView.CollapseAll();

            //if editing a group, read the group's permissions from the database
            if (!AddNewGroup)
            {
                // In edit mode the name is shown but locked. The save path later updates the row
                // found here, not a row found by the text in the box.
                GroupNameTextBox.Text = GroupName;
                GroupNameTextBox.Enabled = false;
                FindGroup(GroupName);
                // If the group is missing from the table, or if the load failed, every box stays
                // unchecked.
                if (GroupDataRow != null)
                {
                    // Character i of the stored string stands for privilege code i. For example,
                    // the stored value "01001" checks the nodes with codes 1 and 4 and leaves 0, 2
                    // and 3 unchecked.
                    string GroupPrivileges = (string)GroupDataRow[DataBaseTable.GroupPrivileges];

                    for (byte i = 0; i < GroupPrivileges.Length; i++)
                    {
                        // Characters past index 249 are ignored. This bound also stops the byte
                        // counter before it could wrap around past 255.
                        if (i >= PrivilegesTreeNodeArray.Length)
                            break;

                        // Only the character '1' grants a privilege; a '0' or any other character
                        // leaves the node unchecked.
                        if (GroupPrivileges[i] == '1')
                        {
                            // A '1' at a code that has no node, such as 43, is skipped, and that
                            // position will be written back as '0' on save.
                            if (PrivilegesTreeNodeArray[i] != null)
                                PrivilegesTreeNodeArray[i].Checked = true;
                        }
                    }

                    // Administrator special case
                    if (GroupName == CFRSettingsFile.AdminGroupName)
                    {
                        // For the administrator group the boxes for codes 4 and 5 are hidden so
                        // they cannot be cleared, and CreatePrivilegeString checks them again
                        // before saving.
                        HideCheckBox(PrivilegesTreeView, DatPassDataSuiteTreeNode);
                        HideCheckBox(PrivilegesTreeView, DatPassOmitsTreeNode);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a heading node with the given image, adds it under FatherNode and removes its
        /// checkbox. Headings are not stored in PrivilegesTreeNodeArray, so they never become part
        /// of the privilege string.
        /// </summary>
        private TreeNode AddGroupTreeNode(TreeNode FatherNode, string GroupName, int ImageIndex)
        {
            TreeNode GroupTreeNode = new TreeNode(GroupName, ImageIndex, ImageIndex);
            FatherNode.Nodes.Add(GroupTreeNode);
            HideCheckBox(PrivilegesTreeView, GroupTreeNode);
            return GroupTreeNode;
        }

        /// <summary>
        /// Adds a checkable node and records it at PrivilegeCode in PrivilegesTreeNodeArray,
        /// replacing any node stored there before. The code must be below 250, the array length; a
        /// larger byte value throws IndexOutOfRangeException.
        /// </summary>
        private TreeNode AddNewCheckBoxTreeNode(TreeNode FatherNode, string NodeName, byte PrivilegeCode)
        {
            TreeNode NewTreeNode = new TreeNode(NodeName, 100, 100);
            int iNode = FatherNode.Nodes.Add(NewTreeNode);
            PrivilegesTreeNodeArray[PrivilegeCode] = NewTreeNode;
            return NewTreeNode;
        }

        /// <summary>
        /// Releases the adapter and the table however the dialog is closed. If LoadGroupTable were
        /// called after this, it would take its first-time branch and build both again.
        /// </summary>
        private void GroupPropertiesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (GroupTableDataAdapter != null)
                {
                    GroupTableDataAdapter.Dispose();
                    GroupTableDataAdapter = null;
                }
                if (GroupTable != null)
                {
                    // Clear removes every row, so a DataRow still held in GroupDataRow becomes
                    // detached from the table.
                    GroupTable.Clear();
                    GroupTable.Dispose();
                    GroupTable = null;
                }
            }
            catch (System.Exception ex)
            {
                DialogResult myDlgResult = MessageBox.Show(ex.Message, CFRSettingsFile.ProductName);
            }
        }

        /// <summary>
        /// The name is validated first, then the privilege string is built and saved. On success
        /// the dialog closes with DialogResult.OK. Any exception is reported and the dialog stays
        /// open.
        /// </summary>
        private void OKFormButton_Click(object sender, EventArgs e)
        {
            //validate the field
            if (!CFRSettingsFile.ValidateString(GroupNameTextBox.Text))
                return;

            // An empty name is refused with a message, even when ValidateString accepted it, and
            // the dialog stays open.
            if (GroupNameTextBox.Text == "")
            {
                MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString("GroupPropertiesEnterGroupNameStr"), CFRSettingsFile.ProductName);
                return;
            }

            //create the privilege string
            CreatePrivilegeString();

            // The privilege string has already been built before any database work starts, so it
            // reflects the boxes as they were when OK was pressed.
            try
            {
                if (AddNewGroup)
                {
                    // The typed name is looked up only in the table loaded when the form opened,
                    // so a group written to the database after that is not seen here.
                    FindGroup(GroupNameTextBox.Text);
                    //test for group name existence
                    if (GroupDataRow != null)
                    {
                        // The name is already taken, so nothing is added, and the user can change
                        // the name and press OK again.
                        DialogResult myDlgResult = MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString("GroupPropertiesGroupExistsStr"), CFRSettingsFile.ProductName);
                        return;
                    }
                    // Otherwise, add the new group
                    DataRow ThisRow = GroupTable.NewRow();
                    //Set each data column value
                    ThisRow[DataBaseTable.GroupGroupName] = GroupNameTextBox.Text;
                    ThisRow[DataBaseTable.GroupPrivileges] = PrivilegesString;
                    // The row is only marked as added in memory; it reaches the database in the
                    // Update call below.
                    GroupTable.Rows.Add(ThisRow);

                    // The builder generates SQL from the adapter's select query. UpdateCommand is
                    // fetched explicitly, and the builder supplies the INSERT for the new row when
                    // Update runs.
                    OdbcCommandBuilder GroupTableCommandBuilder = new OdbcCommandBuilder(GroupTableDataAdapter);
                    GroupTableDataAdapter.UpdateCommand = GroupTableCommandBuilder.GetUpdateCommand();
                    // Update sends every pending change in GroupTable and marks those rows
                    // unchanged when it succeeds. A failure throws into the catch below.
                    int iNbr = GroupTableDataAdapter.Update(GroupTable);

                    // The action log entry is written only after the group row has been saved. Its
                    // result is not used, so the dialog closes either way.
                    bool bAddedToDb = CFRDB.AddActionToDataBase(DataBaseActions.ActionDatPassAddGroup, "", -1, "", "Group name = " + GroupNameTextBox.Text);
                }
                else // Edit group
                {
                    // GroupDataRow is the row found when the tree was built. If no row was found,
                    // nothing is written and the dialog still closes with OK.
                    if (GroupDataRow != null)
                    {
                        // The whole strings are compared, so any single changed box triggers a
                        // write, and identical strings skip both the database and the log.
                        if ((string)GroupDataRow[DataBaseTable.GroupPrivileges] != PrivilegesString)
                        {
                            // Setting the field marks the row as modified, so Update below issues
                            // an UPDATE for this row only.
                            GroupDataRow[DataBaseTable.GroupPrivileges] = PrivilegesString;
                            OdbcCommandBuilder GroupTableCommandBuilder = new OdbcCommandBuilder(GroupTableDataAdapter);
                            GroupTableDataAdapter.UpdateCommand = GroupTableCommandBuilder.GetUpdateCommand();
                            int iNbr = GroupTableDataAdapter.Update(GroupTable);

                            bool bAddedToDb = CFRDB.AddActionToDataBase(DataBaseActions.ActionUpdateGroupPrivileges, "", -1, "", "Group name = " + GroupNameTextBox.Text);
                        }
                        else
                        {
                            // When nothing changed, the form closes without OK, so the caller sees
                            // no change to act on.
                            Close();
                            return;
                        }
                    }

                }

                // Reached after a successful add, a saved change, or an edit whose row was not
                // found.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (System.Exception ex)
            {
                // Undoes the pending insert or edit in memory, so that the table again matches
                // what was last loaded or saved and a second press of OK starts from that state.
                if (GroupTable != null)
                    GroupTable.RejectChanges();
                MessageBox.Show(ex.Message, CFRSettingsFile.ProductName);
            }
        }

        /// <summary>
        /// Rebuilds PrivilegesString with one character per array slot, so the result is always 250
        /// characters long: '1' for a checked node, and '0' for an unchecked node or an empty slot.
        /// For example, if only the nodes for codes 0 and 2 are checked, the string begins "101"
        /// and the remaining 247 characters are '0'.
        /// </summary>
        private void CreatePrivilegeString()
        {
            PrivilegesString = "";
            // Administrator special case
            if (GroupName == CFRSettingsFile.AdminGroupName)
            {
                // Forces codes 4 and 5 on for the administrator group. GroupName here is the
                // constructor argument, not the text box, so this applies only when that group is
                // being edited.
                PrivilegesTreeNodeArray[4].Checked = true;
                PrivilegesTreeNodeArray[5].Checked = true;
            }
            //
            for (byte i = 0; i < PrivilegesTreeNodeArray.Length; i++)
            {
                // Empty slots (43 to 47, 83 to 99 and 167 to 249) still produce a character, so
                // every later code keeps its position.
                if (PrivilegesTreeNodeArray[i] == null)
                    PrivilegesString += "0";
                else
                {
                    if (PrivilegesTreeNodeArray[i].Checked == false)
                        PrivilegesString += "0";
                    else
                        PrivilegesString += "1";
                }

            }
        }

        private void CancelFormButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Cuts the name to its first 32 characters and tells the user; text of 32 characters or
        /// fewer is left as it is. For example, a 40-character entry keeps characters 0 to 31.
        /// </summary>
        private void GroupNameTextBox_Leave(object sender, EventArgs e)
        {
            //cut the string to 32 chars
            if (GroupNameTextBox.Text.Length > 32)
            {
                // This runs only on Leave, so the limit takes effect when focus moves to another
                // control.
                GroupNameTextBox.Text = GroupNameTextBox.Text.Substring(0, 32);
                DialogResult myDlgResult = MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString("GroupPropertiesNumberOfCharactersStr"), CFRSettingsFile.ProductName);
            }
        }

        #endregion

        #region Form CODE

        /// <summary>
        /// Standard disposal: components owns imageList1, so disposing it releases the image list
        /// together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, with texts, positions and images taken from the form's resource
        /// file. It sets CheckBoxes on the tree so that every node starts with a box; the headings
        /// and roots lose theirs later through HideCheckBox. It also wires up the load, save,
        /// cancel, name-trimming and cleanup handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupPropertiesForm));
            this.CancelFormButton = new System.Windows.Forms.Button();
            this.OKFormButton = new System.Windows.Forms.Button();
            this.PrivilegesTreeView = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.GroupNameLabel = new System.Windows.Forms.Label();
            this.GroupNameTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // CancelFormButton
            // 
            resources.ApplyResources(this.CancelFormButton, "CancelFormButton");
            this.CancelFormButton.Name = "CancelFormButton";
            this.CancelFormButton.UseVisualStyleBackColor = true;
            this.CancelFormButton.Click += new System.EventHandler(this.CancelFormButton_Click);
            // 
            // OKFormButton
            // 
            resources.ApplyResources(this.OKFormButton, "OKFormButton");
            this.OKFormButton.Name = "OKFormButton";
            this.OKFormButton.UseVisualStyleBackColor = true;
            this.OKFormButton.Click += new System.EventHandler(this.OKFormButton_Click);
            // 
            // PrivilegesTreeView
            // 
            this.PrivilegesTreeView.CheckBoxes = true;
            resources.ApplyResources(this.PrivilegesTreeView, "PrivilegesTreeView");
            this.PrivilegesTreeView.ImageList = this.imageList1;
            this.PrivilegesTreeView.Name = "PrivilegesTreeView";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Blank.bmp");
            this.imageList1.Images.SetKeyName(1, "Folder.bmp");
            this.imageList1.Images.SetKeyName(2, "Folder2.bmp");
            this.imageList1.Images.SetKeyName(3, "Blank2.bmp");
            // 
            // GroupNameLabel
            // 
            resources.ApplyResources(this.GroupNameLabel, "GroupNameLabel");
            this.GroupNameLabel.Name = "GroupNameLabel";
            // 
            // GroupNameTextBox
            // 
            resources.ApplyResources(this.GroupNameTextBox, "GroupNameTextBox");
            this.GroupNameTextBox.Name = "GroupNameTextBox";
            this.GroupNameTextBox.Leave += new System.EventHandler(this.GroupNameTextBox_Leave);
            // 
            // GroupPropertiesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.GroupNameTextBox);
            this.Controls.Add(this.GroupNameLabel);
            this.Controls.Add(this.PrivilegesTreeView);
            this.Controls.Add(this.CancelFormButton);
            this.Controls.Add(this.OKFormButton);
            this.Name = "GroupPropertiesForm";
            this.Load += new System.EventHandler(this.GroupPropertiesForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GroupPropertiesForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Class variables
        /// <summary>
        /// Shared database wrapper, taken from CFRSettingsFile in the constructor. The form uses
        /// its connection and its action logging but does not close it.
        /// </summary>
        private CFRDataBase CFRDB;
        /// <summary>
        /// Null in add mode; in edit mode, the name of the group being edited.
        /// </summary>
        private string GroupName;
        /// <summary>
        /// Fixed in the constructor. It decides whether stored privileges are loaded and whether OK
        /// takes the insert branch or the update branch.
        /// </summary>
        private bool AddNewGroup;

        private System.Data.DataTable GroupTable = null; //Group table used for searches only and first time general settings save
        private DataRow GroupDataRow = null; //The record that matches the current group
        /// <summary>
        /// Created once in LoadGroupTable and reused for saving, so its select query also drives
        /// the command builder.
        /// </summary>
        private OdbcDataAdapter GroupTableDataAdapter = null;
        /// <summary>
        /// The index is both the privilege code and the character position in the stored string.
        /// The length of 250 fixes the length of every saved string and makes 249 the highest
        /// usable code.
        /// </summary>
        private TreeNode[] PrivilegesTreeNodeArray = new TreeNode[250];
        /// <summary>
        /// Written by CreatePrivilegeString and read only by the save logic in OKFormButton_Click.
        /// </summary>
        private string PrivilegesString = "";
        #endregion

        #region Form components

        /// <summary>
        /// Container that owns imageList1; it is disposed in Dispose.
        /// </summary>
        private IContainer components;

        private Button CancelFormButton;
        private Button OKFormButton;
        private TreeView PrivilegesTreeView;
        private Label GroupNameLabel;
        private TextBox GroupNameTextBox;
        private ImageList imageList1;

        #endregion
    }

    #endregion
}
