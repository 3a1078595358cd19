/*
 * One reason entry under a parent xPid, with title, description and sort order.
 */
namespace IxsaVik.ViewModel.ModelDefine
{
    public class FMEAReason
    {
        public string xGuid { get; set; }
        public string xTitle { get; set; }
        public string xDesc { get; set; }
        public int xOrder { get; set; }
        public string xPid { get; set; }
    }
}
