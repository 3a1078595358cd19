namespace IxsaVik.ViewModel.ModelDefine
{
    /// <summary>
    ///     工作流操作
    /// </summary>
    public enum OperationWhenWF
    {
        /// <summary>
        /// Values are implicit 0, 1, 2, so adding members in the middle shifts them.
        /// </summary>
        ADD, //保存
        UPDATE, //更新
        DELETE //删除
    }
}
