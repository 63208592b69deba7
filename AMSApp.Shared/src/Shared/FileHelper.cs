/*
 * Translates the app's own file mode and access enums into their System.IO counterparts, member by
 * member, so storage code can open streams from them; the isolated storage class uses both when it
 * builds a file stream.
 */
using FenlaNor.AMS.App;

namespace AMSApp.Shared
{
    public static class FileHelper
    {
        #region IFPFileStorage

        public static System.IO.FileMode ToFileMode(FPFileMode mode)
        {
            // Any mode value without a matching case, such as an undefined cast integer, falls
            // through and yields Open, so an existing file is opened rather than one created.
            var result = System.IO.FileMode.Open;

            switch (mode)
            {
                case FPFileMode.Append:

                    result = System.IO.FileMode.Append;

                    break;

                case FPFileMode.Create:

                    result = System.IO.FileMode.Create;

                    break;

                case FPFileMode.CreateNew:

                    result = System.IO.FileMode.CreateNew;

                    break;

                case FPFileMode.Open:

                    result = System.IO.FileMode.Open;

                    break;

                case FPFileMode.OpenOrCreate:

                    result = System.IO.FileMode.OpenOrCreate;

                    break;

                case FPFileMode.Truncate:

                    result = System.IO.FileMode.Truncate;

                    break;
            }

            return (result);
        }

        public static System.IO.FileAccess ToFileAccess(FPFileAccess access)
        {
            // Unmatched access values likewise yield Read, so a stream opened with them cannot be
            // written.
            var result = System.IO.FileAccess.Read;

            switch (access)
            {
                case FPFileAccess.Read:

                    result = System.IO.FileAccess.Read;

                    break;

                case FPFileAccess.ReadWrite:

                    result = System.IO.FileAccess.ReadWrite;

                    break;

                case FPFileAccess.Write:

                    result = System.IO.FileAccess.Write;

                    break;
            }

            return (result);
        }

        #endregion
    }

}
