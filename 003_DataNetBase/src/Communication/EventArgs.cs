/*
 * Declares a delegate type, hidden from designers and IntelliSense, that hands the name of a
 * detected USB COM port to its handlers.
 */
using DataNetBase.Communication;

namespace DataNetBase.Communication
{
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal delegate void USBCOMPortDetectionEventHandler(string COMPortName);
}
