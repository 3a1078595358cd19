/*********KMS文档历史版本*************/

namespace IxsaVik.ViewModel.ModelDefine
{
	public class KMSDocHistory
	{
		public KMSDocHistory()
		{
		}

		public string xEditUserFullName { get; set; }

		public string xEditUserId { get; set; }

		public bool xFileExist { get; set; }

		/// <summary>
		/// xFileSize is a public field while the size values beside it are properties, so code that
		/// reflects over properties alone does not see it.
		/// </summary>
		public string xFileSize;

		public string xFileSizeKB { get; set; }

		public string xFileSizeStr { get; set; }

		public string xFileUrl { get; set; }

		public string xGuid { get; set; }


		public string xRealPath { get; set; }

		public string xUpdateTime { get; set; }
	}
}
