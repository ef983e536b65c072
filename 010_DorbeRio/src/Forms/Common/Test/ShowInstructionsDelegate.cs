/*
 * Void callback receiving instruction text as an array of lines.
 */
namespace DorbeRio.Forms.Common.Test
{
    public delegate void ShowInstructionsDelegate(string[] lines);
}
