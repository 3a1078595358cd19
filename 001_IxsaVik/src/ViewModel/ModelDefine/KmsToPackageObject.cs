/*
 * Pairs a list of package ids with a list of file ids.
 */
using System.Collections.Generic;

namespace IxsaVik.ViewModel.ModelDefine
{
    public class KmsToPackageObject
    {
        public List<string> PackageIds { get; set; }
        public List<string> FileIds { get; set; }
    }
}
