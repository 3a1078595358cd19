/*
 * Holds a mastered flag plus current and previous integer levels for one id.
 */
namespace IxsaVik.ViewModel.ModelDefine
{
    public class MasteredLevel
    {
        public string xGuid { get; set; }
        public bool xIsMastered { get; set; }
        public int xMasteredLevel { get; set; }
        public int xMasteredLevelHis { get; set; }
    }
}
