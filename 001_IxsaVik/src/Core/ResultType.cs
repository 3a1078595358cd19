/*
 * Numbering starts at 1, so the default value 0 matches no member.
 */
namespace IxsaVik.Core
{
    public enum ResultType
    {
        Success = 1,
        Warning = 2,
        Error = 3
    }
}
