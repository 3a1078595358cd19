/*
 * Contract for saving a stream to disk under a file name and asynchronously returning a string.
 */
#region

using System.IO;
using System.Threading.Tasks;

#endregion

namespace IxsaVik.DependencyServiceModel
{
    public interface ILocalFileProvider
    {
        Task<string> SaveFileToDisk(Stream stream, string fileName);
    }
}
