/*
 * Declares the delegate signature for recording a database action with its reason, logger serial
 * number, file name and comment.
 */
namespace CFR
{
    internal delegate bool AddActionToDataBaseDelegate(DataBaseActions DataBaseAction, string Reason, long LoggerSerialNumber, string FileName, string Comment);
}
