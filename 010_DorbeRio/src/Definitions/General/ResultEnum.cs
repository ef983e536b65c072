/*
 * Test outcome codes; ERROR is zero, so a default result reads ERROR.
 */
namespace DorbeRio.Definitions.General
{
    public enum ResultEnum { ERROR, OK, TIMED_OUT, NONE };
}
