/*
 * Opens a zip archive for reading through native unz calls and holds one native handle, which is
 * passed to every ZipEntry it creates. Callers look up an entry by name, then get a decompressing
 * stream for it. The handle is released by Dispose or, failing that, by the finalizer.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics.CodeAnalysis;

namespace BusinessObjects.Enterprise.ZipLib
{
	public class ZipFile : IDisposable
	{
		unsafe void* unZipHandle;

		public unsafe ZipFile(string fileName)
		{
			//-----convert the string from .net string to Win32 string---------
			IntPtr bufFileName = Marshal.StringToHGlobalAnsi(fileName);
			// The ANSI copy of the name is freed as soon as unzOpen returns; a null handle from
			// unzOpen is turned into FileNotFoundException below.
			unZipHandle = NativeMethods.unzOpen((sbyte*)bufFileName);
			Marshal.FreeHGlobal(bufFileName);
			//-----------------------------------------------------------------
			
			

			if (unZipHandle==null)
			{
				throw new FileNotFoundException(fileName+" not found");
			}
		}

		/// <summary>
		/// Finds an entry by name, with the platform's default case sensitivity. Returns null when
		/// the archive holds no such entry.
		/// </summary>
		public unsafe ZipEntry GetEntry(string name)
		{
			IntPtr bufName = Marshal.StringToHGlobalAnsi(name);
			// The third argument sets case sensitivity, and any nonzero result counts as not
			// found.
			int result = NativeMethods.unzLocateFile(unZipHandle, (sbyte*)bufName, 0);
			Marshal.FreeHGlobal(bufName);
			if (result!=0)
			{
				return null;
			}
			return new ZipEntry(this, unZipHandle, name);
		}

		public Stream GetInputStream(ZipEntry entry)
		{
			// Entries share the archive's single handle, so moveZipToPos runs before the stream is
			// built.
			entry.moveZipToPos();
			return new ZipDeflateStream(entry);
		}

		~ZipFile()
		{
			unsafe
			{
				// The handle is nulled after closing, so a later Dispose or finalizer run skips
				// unzClose.
				void* pTemp = unZipHandle;
				if (pTemp!=null)
				{
					NativeMethods.unzClose(pTemp);
				}
				unZipHandle = null;
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "This class has an unmanaged resource (unZipHandle) to dispose.")]
		protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)]bool disposeManagedResources)
		{
			// Only a call with true closes the handle here; the finalizer closes it itself.
			if( disposeManagedResources )
			{
				void* pTemp = unZipHandle;
				if (pTemp!=null)
				{
					NativeMethods.unzClose(pTemp);
				}
				unZipHandle = null;
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
