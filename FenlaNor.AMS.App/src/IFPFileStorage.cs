/*
 * File system abstraction addressed by string paths. It covers stream access, whole-file byte
 * reads and writes, existence checks, creation, copy, move and delete, UTC timestamps, length and
 * file listing.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace FenlaNor.AMS.App
{
    public interface IFPFileStorage
    {
        Stream GetStream(string path, FPFileMode mode, FPFileAccess access);
        byte[] GetBytes(string path);
        void Save(string path, byte[] bytes);
        void MoveFile(string from, string to);
        void DeleteFile(string path);
        bool FileExists(string path);
        bool DirectoryExists(string path);
        void CreateDirectory(string path);
        void CopyFile(string from, string to);
        DateTime GetCreationTimeUTC(string path);
        DateTime GetModifiedTimeUTC(string path);
        IList<string> GetFiles(string path);
        void DeleteDirectory(string path);
        long GetLength(string path);
        /// <summary>
        /// Takes no argument, so the path it returns is fixed by the implementation.
        /// </summary>
        string GetPath();
    }
}
