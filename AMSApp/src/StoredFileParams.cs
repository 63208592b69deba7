/*
 * Refers to a stored file by its id and file name.
 */
namespace AMSApp
{
    public class StoredFileParams
    {
        public int StoredFileId { get; set; }
        public string FileName { get; set; }
        public StoredFileParams()
        {
        }
    }
}
