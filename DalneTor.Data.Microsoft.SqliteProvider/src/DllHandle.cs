using System;
using System.Runtime.InteropServices;

namespace DalneTor.Data.Microsoft.SqliteProvider
{
	/// <summary>
	/// Keeps a native library loaded from an explicit path until disposed, so that SQLitePCLRaw
	/// finds it already in the process when it binds its provider.
	/// </summary>
	internal sealed class DllHandle : IDisposable
	{
		private IntPtr _handle;

		public DllHandle(string path)
		{
			NativeLibrary.TryLoad(path, out _handle);
		}

		public void Dispose()
		{
			if (_handle != IntPtr.Zero)
				NativeLibrary.Free(_handle);
			_handle = IntPtr.Zero;
		}
	}
}
