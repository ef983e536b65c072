/*
 * Error codes; None is zero, so a default value reads None.
 */
namespace DorbeRio.OpCodes
{
    public enum ErrorCodeEnum
    {
        None,
        WrongTimeDate,
        UnexpectedError
    };
}
