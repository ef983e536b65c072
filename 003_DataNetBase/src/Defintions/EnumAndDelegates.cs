/*
 * Defines two enums: data-type indices, where values from 100 up mark calculated function types
 * rather than inputs 1 to 6, and image indices for a tree view.
 */
using AuxiliaryLibrary;

using DataNetBase.DeviceIconBox;

namespace DataNetBase.Defintions
{
    /// <summary>
    /// To add Function type index to relations eum    
    /// </summary>
    internal enum DataTypeEnum : byte
    {
        Input1 = 1,
        Input2 = 2,
        Input3 = 3,
        Input4 = 4,
        Input5 = 5,
        Input6 = 6,
        /// <summary>
        /// Shares the value 100 with DewPoint, so a single "&gt;= MinimumFunctionTypeIndex" test
        /// separates function types from inputs.
        /// </summary>
        MinimumFunctionTypeIndex = 100,
        DewPoint = 100,
        FOPasteurization = 101,
        Histogram = 102
    }

    internal enum TreeViewImageIndexEnum
    {
        AllDevices = 0,
        DataLogger = 1,
        NotDisplayedTemperature = 2,
        DisplayedTemperature = 3,
        NotDisplayedHumidity = 4,        
        DisplayedHumidity = 5,
        NotDisplayedExt = 6,
        DisplayedExt = 7,
        NotDisplayedFunction = 8,
        DisplayedFunction = 9,
		Graph = 10,
        NotDisplayedGraph = 11,
        DisplayedGraph = 12
    }
}
