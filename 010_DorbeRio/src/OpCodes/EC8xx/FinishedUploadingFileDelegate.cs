/*
 * Void callback reporting through a bool whether an upload succeeded.
 */
namespace DorbeRio.OpCodes.EC8xx
{
    public delegate void FinishedUploadingFileDelegate(bool Successful);
}
