using System;
using System.Windows.Forms;

using DataNetBase.Communication;
using DataNetBase.Devices;
using DataNetBase.Defintions;
using DataNetBase.Sensors;

using AuxiliaryLibrary;

namespace DataNetBase.Report
{
    /// <summary>
    /// Enum that represents the type of the report.
    /// </summary>
    internal enum ReportTypeEnum : byte
    {
        Daily,
        Weekly,
        Monthly,
        /// <summary>
        /// Manual reports are generated on request. The other three follow a calendar period.
        /// </summary>
        Manual,
        Boomerang
    }

    /// <summary>
    /// Enum that represents the type of the column.
    /// </summary>
    internal enum ColumnTypeEnum : byte
    {
        Index,
        CheckBox,
        SerialNumber,
        Comment
    }

    /// <summary>
    /// Selects the page size used for PDF output.
    /// </summary>
    internal enum PDFPaperSizeEnum : byte
    {
        A4,
        Letter
    }
}
