/*
 * Values are implicit, so 确定 and 信息 are 0 and are the defaults.
 */
namespace IxsaVik.Entity
{
    public enum DialogButtonText
    {
        确定,
        取消
    }

    public enum DialogTitle
    {
        信息,
        异常,
        警告,
        询问
    }
}
