/*
 * One flow-state change: old and new state with their labels, plus the user, time and note, all
 * kept as strings.
 */
namespace IxsaVik.ViewModel.ModelDefine
{
    public class KmsDocFlowHistory
    {

        public string NewState { get; set; }
        public string NewStateText { get; set; }
        public string OldState { get; set; }
        public string OldStateText { get; set; }
        public string OpMemo { get; set; }
        public string OpTime { get; set; }
        public string OpUserFullName { get; set; }
        public string OpUserId { get; set; }
    }
}
