namespace IxsaVik.ViewModel.ModelDefine
{
    /// <summary>
    ///     单据详细界面 上传附件 附件多选接口
    /// </summary>
    public interface ISelectMultipleSelect
    {
        /// <summary>
        ///     选中
        /// </summary>
        bool IsSelected { get; set; }
    }
}
