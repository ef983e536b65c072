/*
 * Test method callback returning a ResultEnum: ERROR, OK, TIMED_OUT or NONE.
 */
using DorbeRio.Definitions.General;

namespace DorbeRio.Testers.Generic
{
    public delegate ResultEnum TestMethodDelegate();
}
