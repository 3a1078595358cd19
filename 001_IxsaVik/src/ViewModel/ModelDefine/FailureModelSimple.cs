/*
 * Minimal failure model reference: parent id, own id and type.
 */
namespace IxsaVik.ViewModel.ModelDefine
{
    public class FailureModelSimple
    {
        public string xPid { get; set; }
        public string xGuid { get; set; }
        public string xType { get; set; }
    }
}
