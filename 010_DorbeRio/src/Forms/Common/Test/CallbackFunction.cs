/*
 * Void callback receiving a start Button and an enabled flag for it.
 */
using System.Windows.Forms;

namespace DorbeRio.Forms.Common.Test
{
    public delegate void CallbackFunction(Button startButton, bool enabled);
}
