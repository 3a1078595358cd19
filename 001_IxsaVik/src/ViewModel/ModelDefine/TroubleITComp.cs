/*
 * Holds one IT component linked to a failure model: id, host, business name, address, image, four
 * classification codes and its CIReportObject list. The constructor starts that list empty.
 */
using System.Collections.Generic;

namespace IxsaVik.ViewModel.ModelDefine
{
    public class TroubleITComp
    {
        public TroubleITComp()
        {
            xCIs = new List<CIReportObject>();
        }
        public string xGuid { get; set; }
        public string HostName { get; set; }
        public string BusinessName { get; set; }
        public string IPAddress { get; set; }
        public string ImageUrl { get; set; }
        public int ITCompFunction { get; set; }
        public int ITCompCatalog { get; set; }
        public int ITCompManufacturer { get; set; }
        public int ITCompProductSeries { get; set; }
        public List<CIReportObject> xCIs { get; set; }
    }
}
