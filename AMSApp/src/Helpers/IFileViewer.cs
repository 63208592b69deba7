/*
 * Abstracts showing a file's in-memory bytes, given its name and extension.
 */
namespace AMSApp.Helpers {
    public interface IFileViewer {
        void Open(string filename, string extension, byte[] bytes);
    }
}
