/*
 * Plain data holder for one editable record, with settable properties and no behaviour. It has
 * string keys and ids, a title in three variants, a subtitle, content, an icon URL, five memo
 * fields, xRightR and xRightW, six IT classification strings and one integer TypeOfCmdb.
 */
using Newtonsoft;
using Newtonsoft.Json;

namespace IxsaVik.ViewModel.ModelDefine
{
    public class AutoCMDBEditor
    {
        public string xTypeKey { get; set; }
        public string xGuid { get; set; }
        public string xPid { get; set; }
        public string xTitle { get; set; }
        public string xTitle_EN { get; set; }
        public string xTitle_Fan { get; set; }
        public string xSubTitle { get; set; }
        public string xContent { get; set; }
        public string xIconUrl { get; set; }
        public string xMemo1 { get; set; }
        public string xMemo2 { get; set; }
        public string xMemo3 { get; set; }
        public string xMemo4 { get; set; }
        public string xMemo5 { get; set; }
        public string xRightR { get; set; }
        public string xRightW { get; set; }
        /// <summary>
        /// The only non-string member here, so it defaults to 0 rather than null when a caller
        /// never sets it.
        /// </summary>
        public int TypeOfCmdb { get; set; }

        /// <summary>
        /// These classification values are strings here, while ITCompDef keeps its matching
        /// catalog, function, manufacturer and product series codes as ints.
        /// </summary>
        public string xITCatalog { get; set; }
        public string xITFunction { get; set; }
        public string xITManufacturer { get; set; }
        public string xITProductSeries { get; set; }
        public string xClustername { get; set; }
        public string xVirtualtype { get; set; }

    }
}
