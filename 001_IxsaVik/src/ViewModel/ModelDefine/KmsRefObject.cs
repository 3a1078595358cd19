namespace IxsaVik.ViewModel.ModelDefine {
	/// <summary>
	/// 知识库引用
	/// </summary>
	public class KmsRefObject {

		/// <summary>
		/// 包guid
		/// </summary>
		public string xGuid { get; set; }

		/// <summary>
		/// 父包guid
		/// </summary>
		public string xPid { get; set; }

		/// <summary>
		/// 文件Id
		/// </summary>
		public string xFileId { get; set; }

		/// <summary>
		/// 包标题
		/// </summary>
		public string xTitle { get; set; }

		/// <summary>
		/// 文件附件名
		/// </summary>
		public string xExpandName { get; set; }

		/// <summary>
		/// 创建人
		/// </summary>
		public string xCreateUserName { get; set; }

		/// <summary>
		/// 创建时间
		/// </summary>
		public string xCreateTime { get; set; }

		/// <summary>
		/// 更新时间
		/// </summary>
		public string xUpdateTime { get; set; }

		/// <summary>
		/// 更新人
		/// </summary>
		public string xUpdateUserName { get; set; }

		/// <summary>
		/// 变更类型Admin/Diff
		/// </summary>
		public string xFlowType { get; set; }

		/// <summary>
		/// 类型Package/File
		/// </summary>
		public string xType { get; set; }
	}
}
