/*
 * Hidden callback type taking one untyped object argument and returning nothing.
 */
using System;

namespace DataNetBase.Sensors
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal delegate void WorkerDelegate(Object Paramteres);
}
