/*
 * Void callback receiving an array of GenericSetupPage objects in one call.
 */
namespace DorbeRio.Forms.Common.Setup
{
    public delegate void SetMultiSetupPagesDelegate(GenericSetupPage[] SetupPages);
}
