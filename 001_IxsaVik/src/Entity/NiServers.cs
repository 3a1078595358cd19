namespace IxsaVik.Entity
{
    /// <summary>
    /// 服务器地址
    /// </summary>
    public static class NiServers
    {
        /// <summary>
        /// 服务地址（默认为正式地址；运行环境可指向其他地址）
        /// </summary>
        public static string BaseURL { get; set; } = "https://www.service.example";

        /// <summary>
        /// 上传文件的服务地址
        /// </summary>
        public static string UploadURL { get; set; } = "https://www.upload-host.example";
    }

    /// <summary>
    /// 本地文件缓存
    /// </summary>
    public static class Files
    {
        /// <summary>
        /// 图片地址 → 已缓存的图片
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<string, string> dicSnapshotCache = new System.Collections.Generic.Dictionary<string, string>();
    }
}
