/*
 * Abstracts asynchronously reading a named file's whole contents as a string.
 */
using System.Threading.Tasks;

namespace AMSApp.Helpers
{
    public interface IFileStorage
    {
        Task<string> ReadAsString(string filename);
    }
}
