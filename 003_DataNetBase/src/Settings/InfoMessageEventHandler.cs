/*
 * Event handler type taking a sender and an InfoMessageEventArgs payload.
 */
namespace DataNetBase.Settings
{
    internal delegate void InfoMessageEventHandler(object sender, InfoMessageEventArgs e);
}
