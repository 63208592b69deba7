/*
 * Implements the app's file storage over the per-user, per-application isolated store, which is
 * opened on first use and then reused by most members. Reads, writes and directory operations go
 * through the store's API with store-relative paths. File listing instead works on the real folder
 * behind the store, found by reflection or by rebuilding the default location, and it checks that
 * a subfolder search cannot leave that folder. Streams from GetStream belong to the caller, which
 * must dispose them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using FenlaNor.AMS.App;

namespace AMSApp.Shared
{
    public class IsolatedFPFileStorage : IFPFileStorage
    {
        /// <summary>
        /// Created lazily by GetStore and kept for the life of this object; it is not disposed
        /// here.
        /// </summary>
        private IsolatedStorageFile _store = null;

        private IsolatedStorageFile GetStore()
        {
            if (_store == null)
            {
                _store = IsolatedStorageFile.GetUserStoreForApplication();
            }
            return (_store);
        }

        public long GetLength(string path)
        {
            // Opens the file only to read its length, so a missing file throws rather than
            // yielding zero.
            using (var stream = this.GetStream(path, FPFileMode.Open, FPFileAccess.Read))
            {
                return (stream.Length);
            }
        }

        public byte[] GetBytes(string path)
        {
            using (var stream = this.GetStream(path, FPFileMode.Open, FPFileAccess.Read))
            {
                byte[] bytes = new byte[stream.Length];
                stream.Read(bytes, 0, bytes.Length);
                return (bytes);
            }
        }

        public void DeleteDirectory(string path)
        {
            this.GetStore().DeleteDirectory(path);
        }

        public IList<string> GetFiles(string path)
        {
            var store = this.GetStore();
            return (this.GetFileNames(path + @"/*").Select(x => path + @"/" + x).ToList());
        }

        private string[] GetNames(System.IO.FileSystemInfo[] afsi)
        {
            string[] r = new string[afsi.Length];
            for (int i = 0; i != afsi.Length; ++i)
            {
                r[i] = afsi[i].Name;
            }
            return (r);
        }

        public string GetPath()
        {
            return (GetStoreRoot());
        }

        /// <summary>
        /// The folder of the store that GetStore() opens, where Save and GetStream write. .NET keeps
        /// it in IsolatedStorageFile.RootDirectory (not public); Mono's store, which has no such
        /// property, lies where GetIsolatedStorageRoot says.
        /// </summary>
        private string GetStoreRoot()
        {
            var rootDirectory = typeof(IsolatedStorageFile).GetProperty("RootDirectory", BindingFlags.Instance | BindingFlags.NonPublic);
            // Trailing separators are trimmed so that appending "/" and a subfolder name in
            // GetFileNames does not produce a doubled separator.
            return rootDirectory != null
                ? ((string)rootDirectory.GetValue(this.GetStore())).TrimEnd('/', '\\')
                : GetIsolatedStorageRoot(IsolatedStorageScope.User | IsolatedStorageScope.Application);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public string[] GetFileNames(string searchPattern)
        {
            string root = GetStoreRoot();

            var root_dir = new System.IO.DirectoryInfo(root);

            // The argument checks run only when the root exists; with no root folder, any pattern,
            // even null, returns an empty array.
            if (root_dir != null && root_dir.Exists)
            {
                if (searchPattern == null)
                {
                    throw new ArgumentNullException("searchPattern");
                }
                if (searchPattern.Contains(".."))
                {
                    throw new ArgumentException("Search pattern cannot contain '..' to move up directories.", "searchPattern");
                }
                string dir = System.IO.Path.GetDirectoryName(searchPattern);
                string file = System.IO.Path.GetFileName(searchPattern);

                System.IO.FileInfo[] names = null;
                // A pattern with no folder part, such as "*.xml", is matched directly against the
                // files in the root.
                if (dir == null || dir.Length == 0)
                {
                    names = root_dir.GetFiles(searchPattern);
                    return GetNames(names);
                }

                if (System.IO.Directory.Exists(root + "/" + dir))
                {
                    // The subfolder is looked up again through GetDirectories. It must resolve to
                    // exactly one folder, lie under the root, and have a root-relative path equal
                    // to the requested folder; any other result throws SecurityException instead
                    // of listing files.
                    var subdars = root_dir.GetDirectories(dir);

                    if (subdars.Length != 1)
                        throw new System.Security.SecurityException();
                    if (!subdars[0].FullName.StartsWith(root_dir.FullName))
                        throw new System.Security.SecurityException();
                    if (subdars[0].FullName.Substring(root_dir.FullName.Length + 1) != dir)
                        throw new System.Security.SecurityException();

                    names = subdars[0].GetFiles(file);
                    return GetNames(names);
                }
            }
            // A missing subfolder also yields an empty array, not an exception.
            return new string[0];
        }

        internal static string GetIsolatedStorageRoot(IsolatedStorageScope scope)
        {
            string path = null;

            // The User flag selects a per-user folder: LocalApplicationData when Roaming is also
            // set, ApplicationData otherwise. Machine selects CommonApplicationData. With User
            // plus Application, as GetStoreRoot passes, the result is the ApplicationData folder
            // joined with ".isolated-storage". A scope with neither flag throws
            // IsolatedStorageException.
            if ((scope & IsolatedStorageScope.User) != 0)
            {
                if ((scope & IsolatedStorageScope.Roaming) != 0)
                {
                    path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                }
                else
                {
                    path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create);
                }
            }
            else if ((scope & IsolatedStorageScope.Machine) != 0)
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData, Environment.SpecialFolderOption.Create);
            }
            if (path == null)
            {
                throw new IsolatedStorageException("Error");
            }
            return (Path.Combine(path, ".isolated-storage"));
        }

        public void Save(string path, byte[] bytes)
        {
            // FileMode.Create truncates an existing file, and BinaryWriter.Write of a byte array
            // writes the bytes with no length prefix, so the file holds exactly the given bytes.
            using (var stream = this.GetStore().OpenFile(path, System.IO.FileMode.Create))
            {
                using (var writer = new System.IO.BinaryWriter(stream))
                {
                    writer.Write(bytes);
                }
            }
        }

        public void MoveFile(string from, string to)
        {
            // Unlike the other members, this opens a separate store instance and disposes it after
            // the move, leaving the cached store untouched.
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                store.MoveFile(from, to);
            }
        }

        public void DeleteFile(string path)
        {
            this.GetStore().DeleteFile(path);
        }

        public bool FileExists(string path)
        {
            return (this.GetStore().FileExists(path));
        }

        public bool DirectoryExists(string path)
        {
            return (this.GetStore().DirectoryExists(path));
        }

        public void CreateDirectory(string path)
        {
            this.GetStore().CreateDirectory(path);
        }

        public void CopyFile(string from, string to)
        {
            this.GetStore().CopyFile(from, to);
        }

        public Stream GetStream(string path, FPFileMode mode, FPFileAccess access)
        {
            var store = this.GetStore();
            var stm = new IsolatedStorageFileStream(path, FileHelper.ToFileMode(mode), FileHelper.ToFileAccess(access), store);

            return (stm);
        }

        public DateTime GetCreationTimeUTC(string path)
        {
            // The store reports DateTimeOffset values; UtcDateTime converts them to UTC with Kind
            // set to Utc.
            return this.GetStore().GetCreationTime(path).UtcDateTime;
        }

        public DateTime GetModifiedTimeUTC(string path)
        {
            return this.GetStore().GetLastWriteTime(path).UtcDateTime;
        }
    }
}
