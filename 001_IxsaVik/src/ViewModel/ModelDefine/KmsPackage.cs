using IxsaVik.ViewModel.ModelDefine;

namespace IxsaVik.ViewModel.ModelDefine {
	/// <summary>
	/// 知识库PackageMetaData包
	/// </summary>
	public class KmsPackage {
		/// <summary>
		/// 包 GUID
		/// </summary>
		public string xGuid { get; set; }

		/// <summary>
		/// 标题
		/// </summary>
		public string xTitle { get; set; }
	}
}
