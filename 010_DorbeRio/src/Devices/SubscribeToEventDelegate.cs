/*
 * Takes any Delegate plus a subscribe flag and returns nothing.
 */
using System;

namespace DorbeRio.Devices
{
    public delegate void SubscribeToEventDelegate(Delegate Method, bool subscribe);
}
