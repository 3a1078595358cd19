/*
 * A flat record for one KMS document: file metadata, flow state, version and flow histories,
 * related documents in both directions, and permission flags. Only GetFlowStateText and
 * xFileIconImage2 compute anything; every other member is set and read by callers.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxsaVik.ViewModel.ModelDefine {
	public class KMSDoc {

		/// <summary>
		/// 应用编号
		/// </summary>

		public string appCode { get;set; }

		/// <summary>
		/// Maps a numeric flow state to a fixed label. Codes 1, 2, 3 and 7 each have one, and every
		/// other value, including 0 and negatives, gets an empty string. It is static and does not
		/// fill xFlowStateText, which callers set themselves.
		/// </summary>
		public static string GetFlowStateText(int xFlowState) {
			switch (xFlowState) {
				case 1:
					return "可用";

				case 2:
					return "待审核";

				case 3:
					return "已过时";

				case 7:
					return "未通过";

				default:
					return "";
			}
		}

		/// <summary>
		/// Like every list and object property here, this starts null, because the class has no
		/// constructor.
		/// </summary>
		public List<KmsDocFlowHistory> xFlowHistory { get; set; }

		/// <summary>
		/// Read-only and rebuilt on each get by joining appCode and xExpandName into a fixed
		/// address. For example, xExpandName "pdf" gives a path ending in "/pdf.png". A null
		/// appCode or xExpandName joins as an empty string, so a missing extension leaves a path
		/// ending in "/.png".
		/// </summary>
		public string xFileIconImage2 {
			get {
				return "https://www.kms-service.example/w8/zo-aspx/weixin-api/contentimage.aspx?num=" + appCode + "&img=../../content/file/" + xExpandName + ".png";
			}
       
		}

		public bool xFileUrlPdfExists { get; set; }

		public int xFlowState { get; set; }

		public string xFlowStateText { get; set; }

		public string xPathStr { get; set; }

		public string xPath { get; set; }

		public string xOverViewType { get; set; }

		public string xCreateUserFullName { get; set; }

		public string xUpdateUserFullName { get; set; }

		public string xFileUrlPdf { get; set; }

		public string xFileUrlSource { get; set; }

		public string xFileContent { get; set; }

		public string xGuid { get; set; }

		public string xTitle { get; set; }

		public string xDesc { get; set; }

		public string xCatalogId { get; set; }

		public string xFileFullName { get; set; }

		public string xExpandName { get; set; }

		public string xCreateUserId { get; set; }

		public string xCreateTime { get; set; }

		public string xUpdateUserId { get; set; }

		public string xUpdateTime { get; set; }

		public string xVersion { get; set; }

		public string xRightW { get; set; }

		public string xRightR { get; set; }

		public string xFileCreateTime { get; set; }

		public string xFileUpdateTime { get; set; }

		public List<KMSDocHistory> xHistory { get; set; }

		public List<KMSDoc> RelationOfTargets { get; set; }

		public List<KMSDoc> RelationOfSource { get; set; }

		public string xRelationType { get; set; }

		public string xRelationMemo { get; set; }

		public string xRelationId { get; set; }

		public bool xCanSurfaceEdit { get; set; }

		public string xFileSizeStr { get; set; }

		public string xFileSizeKB { get; set; }

		public string xRootId { get; set; }

		public bool xCanDownload { get; set; }

		public bool xIsManual { get; set; }

		public MasteredLevel xMasteredLevel { get; set; }

		public string xCheckUserId { get; set; }

		public string xCheckUserFullName { get; set; }

		public string xCheckTime { get; set; }

		public string xPostCmdbElementType { get; set; }

		public string xPostCmdbElementId { get; set; }

		public string xPostCmdbRelationType { get; set; }

		public string xPostCmdbElementTitle { get; set; }

		public List<MasteredUsers> xMasteredUsers { get; set; }

		public bool xFlowCanResumbit { get; set; }

		public bool xFlowCanAll { get; set; }

		public bool xFlowCanCheck { get; set; }

		public bool xFlowCanCancel { get; set; }

		public string xShareLink { get; set; }

		public bool xCanEdit { get; set; }

		public bool xIsLogin { get; set; }
	}
}
