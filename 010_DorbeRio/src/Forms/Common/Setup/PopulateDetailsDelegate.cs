/*
 * Void callback receiving two strings: a serial number and a comment.
 */
namespace DorbeRio.Forms.Common.Setup
{
    public delegate void PopulateDetailsDelegate(string SerialNumber, string Comment);
}
