/*
 * Wraps one set of KMSDoc results with the directory, keyword and sort column used, plus a
 * directory-right flag; ResultList starts empty.
 */
using System.Collections.Generic;

namespace IxsaVik.ViewModel.ModelDefine
{
    public class KMSResult
    {
        public KMSResult()
        {
            ResultList = new List<KMSDoc>();
        }

        public List<KMSDoc> ResultList { get; set; }

        public bool HasDirRight { get; set; }

        public string FilterByDirectoryId { get; set; }

        public string FilterByKeyWord { get; set; }

        public string SortColumn { get; set; }
    }
}
