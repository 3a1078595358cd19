/*
 * Wraps a single file path string.
 */
namespace IxsaVik.ViewModel.ModelDefine
{
    /// <summary>
    /// 以二进制文件对象
    /// </summary>
    public class IOFileObject
    {
        public string xPath { get; set; }
    }
}
