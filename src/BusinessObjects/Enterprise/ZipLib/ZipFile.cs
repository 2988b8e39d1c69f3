using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics.CodeAnalysis;

namespace BusinessObjects.Enterprise.ZipLib
{
	/// <summary>
	/// Owns a native unzip handle, released by Dispose or, failing that, by the finalizer.
	/// </summary>
	public class ZipFile : IDisposable
	{
		unsafe void* unZipHandle;

		public unsafe ZipFile(string fileName)
		{
			//-----convert the string from .net string to Win32 string---------
			IntPtr bufFileName = Marshal.StringToHGlobalAnsi(fileName);
			unZipHandle = Module1.unzOpen((sbyte*)(long)bufFileName);
			Marshal.FreeHGlobal(bufFileName);
			//-----------------------------------------------------------------
			
			

			if (unZipHandle==null)
			{
				throw new FileNotFoundException(fileName+" not found");
			}
		}

		public Stream GetInputStream(ZipEntry entry)
		{
			// The entry is positioned before its stream is created.
			entry.moveZipToPos();
			return new ZipDeflateStream(entry);
		}

		~ZipFile()
		{
			unsafe
			{
				void* pTemp = unZipHandle;
				if (pTemp!=null)
				{
					Module1.unzClose(pTemp);
				}
				unZipHandle = null;
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "This class has an unmanaged resource (unZipHandle) to dispose.")]
		protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)]bool disposeManagedResources)
		{
			if( disposeManagedResources )
			{
				void* pTemp = unZipHandle;
				if (pTemp!=null)
				{
					Module1.unzClose(pTemp);
				}
				// Clearing the handle stops a repeated Dispose from calling unzClose again.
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
