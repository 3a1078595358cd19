/*
 * Splits failure models into two lists; neither list is created, so both start null.
 */
using System.Collections.Generic;

namespace IxsaVik.ViewModel.ModelDefine
{
    public class PartSelectedFMEA
    {
        public List<FailureModel> OwnList { get; set; }
        public List<FailureModel> NoOwnList { get; set; }
    }
}
