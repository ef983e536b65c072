using System;

namespace DataNetBase.SearchEngine
{
    /// <summary>
    /// Delegate of method which checks on output of long searching
    /// </summary>
    internal delegate void DoneSearchingDelegate();
}
