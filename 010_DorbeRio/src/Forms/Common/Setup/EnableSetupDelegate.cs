/*
 * Void callback taking an Enable flag; same shape as other bool callbacks here.
 */
namespace DorbeRio.Forms.Common.Setup
{
    public delegate void EnableSetupDelegate(bool Enable);
}
