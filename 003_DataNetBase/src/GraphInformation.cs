/*
 * Holds a named graph and the settings of each of its plots for saving and loading. The main
 * constructor copies each PlotInformation's settings into a plain BasePlotInformation, so the data
 * arrays and logger are left behind and only settings go into the SList. Serialization stores the
 * name and that list; the TreeNode link is not stored and is null after loading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows.Forms;

using DataNetBase;
using DataNetBase.Devices;

namespace DataNetBase {
	[Serializable()]
	[EditorBrowsableAttribute(EditorBrowsableState.Never), BrowsableAttribute(false)]
	internal class GraphInformation : ISerializable, IDeserializationCallback {
		public String GraphName;
		public SList<BasePlotInformation> GraphPlotInfoArray;
		/// <summary>
		/// GetObjectData does not write this field, so the code that builds the tree must set it
		/// again after a load.
		/// </summary>
		[NonSerialized]
		public TreeNode GraphTreeNode;

		/// <summary>
		/// An empty list gives an empty GraphPlotInfoArray; a null list throws in the foreach
		/// before any plot is added. Properties are set one by one, so SensorInfo's side effect
		/// does not run here: MinimumRangeToDisplay is copied straight from the source plot.
		/// </summary>
		public GraphInformation(String GraphName, List<PlotInformation> PlotInfoArray) {
			this.GraphName = GraphName;
			GraphPlotInfoArray = new SList<BasePlotInformation>();
			foreach (PlotInformation PlotInfo in PlotInfoArray) {
				BasePlotInformation BasePlotInfo = new BasePlotInformation();
				BasePlotInfo.SerialNumber = PlotInfo.SerialNumber;
				BasePlotInfo.PlotSensorInfo = PlotInfo.SensorInfo;
				BasePlotInfo.ScaleMinimum = PlotInfo.ScaleMinimum;
				BasePlotInfo.ScaleMaximum = PlotInfo.ScaleMaximum;
				BasePlotInfo.MinimumSample = PlotInfo.MinimumSample;
				BasePlotInfo.MaximumSample = PlotInfo.MaximumSample;
				BasePlotInfo.Autoscale = PlotInfo.Autoscale;
				BasePlotInfo.PlotColor = PlotInfo.PlotColor;
				BasePlotInfo.PlotWidth = PlotInfo.PlotWidth;
				BasePlotInfo.MinimumRangeToDisplay = PlotInfo.MinimumRangeToDisplay;
				GraphPlotInfoArray.Add(BasePlotInfo);
			}
		}

		/// <summary>
		/// If GraphName fails to read, GraphPlotInfoArray stays null as well, because the exception
		/// skips the second read.
		/// </summary>
		public GraphInformation(SerializationInfo info, StreamingContext ctxt) {
			try {
				GraphName = (String)info.GetValue("GraphName", typeof(String));
				GraphPlotInfoArray = (SList<BasePlotInformation>)info.GetValue("GraphPlotInfoArray", typeof(SList<BasePlotInformation>));
			} catch (Exception e) {
				DataNetBase.Devices.GenericDevice.WriteToLog("GraphInformation Constructor Error: " + e.Message);
			}
		}

		/// <summary>
		/// Empty callback; nested plot entries get their own OnDeserialization calls from the
		/// formatter.
		/// </summary>
		public void OnDeserialization(Object sender) {
		}
		
		/// <summary>
		/// The list is written as a single object, so each BasePlotInformation inside it is saved
		/// through its own GetObjectData.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
			try {
				info.AddValue("GraphName", (object)GraphName, typeof(String));
				info.AddValue("GraphPlotInfoArray", (object)GraphPlotInfoArray, typeof(SList<BasePlotInformation>));
			} catch (Exception e) {
				DataNetBase.Devices.GenericDevice.WriteToLog("GraphInformation GetObjectData Error: " + e.Message);
			}
		}

	} // End Class GraphInformation
} // End Namespace DataNetBase
