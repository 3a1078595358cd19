/*
 * Describes one IT component definition: ids, caption, key, the four classification codes with
 * their texts, version data and an image URL.
 */
using System.Collections.Generic;

namespace IxsaVik.ViewModel.ModelDefine
{
    /// <summary>
    /// 配置项定义
    /// </summary>
    public class ITCompDef
    {
        public string xITCompId { get; set; }
        /*快速上机*/
        public string xFacePlateId { get; set; }
        public bool xNeedParent { get; set; }
        public string xPid { get; set; }
        public string xCaption { get; set; }
        public string xKey { get; set; }
        public string xKeyWord { get; set; }
        /// <summary>
        /// The four classification values are int codes; the matching Text properties hold their
        /// display strings.
        /// </summary>
        public int xITCatalog { get; set; }
        public int xITFunction { get; set; }
        public int xITManufacturer { get; set; }
        public int xITProductSeries { get; set; }
        public string xITCatalogText { get; set; }
        public string xITFunctionText { get; set; }
        public string xITManufacturerText { get; set; }
        public string xITProductSeriesText { get; set; }
        public string xVersion { get; set; }
        /// <summary>
        /// Not created by any constructor, so it is null until assigned.
        /// </summary>
        public List<string> xVersionList { get; set; }
        public string xPGuid { get; set; }
        public string xImageUrl { get; set; }
    }

}
