/*
 * Exception for a missing media file. The path appears in the message and in Path, and the
 * exception can wrap an underlying cause.
 */
using System;

namespace AMSApp.Helpers
{
	public class MediaFileNotFoundException : Exception
	{
		public MediaFileNotFoundException(string path)
			: base("Unable to locate media file at " + path)
		{
			Path = path;
		}

		public MediaFileNotFoundException(string path, Exception innerException)
			: base("Unable to locate media file at " + path, innerException)
		{
			Path = path;
		}

		public string Path { get; private set; }
	}
}
