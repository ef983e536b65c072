/*
 * Declares a delegate type that passes one ContactInformation to a removal handler.
 */
namespace DataNetBase.Controls
{
    internal delegate void RemoveContactControlDelegate(ContactInformation ContactInfo);
}
