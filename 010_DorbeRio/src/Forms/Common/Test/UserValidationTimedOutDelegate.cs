/*
 * Parameterless void callback type; it takes and returns nothing at all.
 */
namespace DorbeRio.Forms.Common.Test
{
    public delegate void UserValidationTimedOutDelegate();
}
