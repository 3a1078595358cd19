/*
 * Describes a relation from one or more source ids to a single target id, with optional KMSDoc
 * objects for each side and memo strings.
 */
namespace IxsaVik.ViewModel.ModelDefine
{
    public class KmsRelation
    {
        public string[] xSourceIds { get; set; }
        public string xTargetId { get; set; }
        public KMSDoc xSourceFile { get; set; }
        public KMSDoc xTargetFile { get; set; }
        public string xRelationType { get; set; }
        public string xRelationMemo { get; set; }
        public string xMemo1 { get; set; }
        public string xMemo2 { get; set; }
    }
}
