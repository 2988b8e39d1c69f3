/*
 * Writes a new zip archive as a write-only Stream over native zip calls. Callers open the archive,
 * call PutNextEntry for each entry, Write that entry's bytes, and finally call Close or Dispose.
 * PutNextEntry and the close path both close any entry still open, so CloseEntry is optional.
 * Writes are copied through one native buffer that is reused and replaced only when a larger count
 * arrives. Length, Position, Seek and Read all return zero, and Flush does nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace BusinessObjects.Enterprise.ZipLib
{
	public class ZipOutputStream : Stream
	{
		unsafe void* m_zipHandle;
		unsafe sbyte* m_CurrentBuffer = null;
		int m_CurrentBufferSize = 0;
		bool m_closed = false;
		bool m_subFileOpened = false;
        /// <summary>
        /// Passed to zipOpenNewFileInZip for each entry, so a change affects only entries opened
        /// afterwards.
        /// </summary>
        int m_level = -1;

		public unsafe ZipOutputStream(string fileName)
		{
			// If zipOpen fails or anything throws, the finally block disposes the half-built
			// stream; m_closed then becomes true, and zipClose is skipped because the handle is
			// null.
			bool bSucceeded = false;
			try
			{
				
				//-----convert the string from .net string to Win32 string---------
				IntPtr bufFileName = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(fileName);
				m_zipHandle = NativeMethods.zipOpen((sbyte*)bufFileName, 0);
				System.Runtime.InteropServices.Marshal.FreeHGlobal(bufFileName);
				//-----------------------------------------------------------------
			
				if (m_zipHandle==null)
				{
					throw new ZipException(fileName, ZipException.Reason.rUnableToOpenZipFile);
				}
				
				bSucceeded = true;
			}
			finally
			{
				if (!bSucceeded)
				{
					this.Dispose();
				}
			}
		}
		
		public override long Length
		{
			get {return 0;}
		}

		public override bool CanRead
		{
			get {return false;}
		}

		public override bool CanSeek
		{
			get{return false;}
		}

		public override bool CanWrite
		{
			get{return true;}
		}

		public override long Position
		{
			get {return 0;}
			set {}
		}
		

		public override void Flush()
		{
			//don't do anything.  This is interesting.  Since this is an outputstream
			//perhaps this could flush the ZipManager...but I've decided that flushing
			//on every flush is no good.  Its the job of the user to close the stream
			//so that everything is one nice big package
		}
		
		public override long Seek(long pos, SeekOrigin origin)
		{
			return 0;
		}

		public override void SetLength(long len)
		{
		}

		public override unsafe void Write(byte[] buffer, int offset, int count)
		{
			// For writes of 100, 40 and then 300 bytes, the code allocates 100, reuses that buffer
			// for 40, then deletes it and allocates 300. A first call with count 0 allocates
			// nothing, so the null check below throws.
			if (count > m_CurrentBufferSize)
			{
				if (m_CurrentBuffer!=null)
				{
					NativeMethods.delete(m_CurrentBuffer);
				}
				
				m_CurrentBufferSize = count;
				m_CurrentBuffer = (sbyte*)NativeMethods.@new(((System.UInt64)count));
				
			}
			
			sbyte* pTemp = m_CurrentBuffer;
			if (pTemp==null)
			{
				throw new ZipException(null,ZipException.Reason.rOutOfMemory);
			}
			
			Marshal.Copy(buffer, offset, (IntPtr)pTemp, count);
			// The bytes go to the entry most recently opened by PutNextEntry.
			NativeMethods.zipWriteInFileInZip(m_zipHandle, pTemp, ((System.UInt32)count));
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			return 0;
		}

		public override void Close()
		{
			InternalClose();
			// Native resources are already released by InternalClose, so finalization is
			// suppressed.
			GC.SuppressFinalize(this);
		}

		public unsafe void PutNextEntry(ZipEntry nextEntry)
		{
			String strEntryName = nextEntry.getEntryName();
			// Closes the previous entry before the next one is opened on the same handle.
			InternalSubClose();
			//------Get native copies of managed strings---------
			IntPtr nativeEntryName = Marshal.StringToHGlobalAnsi(strEntryName);
			//---------------------------------------------------
			int resultInt = NativeMethods.zipOpenNewFileInZip(m_zipHandle, (sbyte*)nativeEntryName,
				null, null, 0, null, 0, null, 8, m_level);
			Marshal.FreeHGlobal(nativeEntryName);
			
			if (resultInt!=0)
			{
				throw new ZipException(strEntryName,ZipException.Reason.rUnableToAddEntry);
			}
			// This flag lets CloseEntry and InternalClose know that zipCloseFileInZip is needed.
			m_subFileOpened = true;
		}

		public void CloseEntry()
		{
			InternalSubClose();
		}
		public virtual int Level
		{
			get {return m_level;}
			set {m_level = value;}
		}
 
		void DisposeNative()
		{
			InternalClose();
		}
		
		unsafe void InternalClose()
		{	
			// m_closed makes a second Close or Dispose a no-op. The buffer is freed and any open
			// entry is closed before zipClose finishes the archive.
			if (!m_closed && m_zipHandle!=null)
			{
				sbyte * pTemp = m_CurrentBuffer;
				if (pTemp!=null)
				{
					NativeMethods.delete(pTemp);
					m_CurrentBuffer = null;
					m_CurrentBufferSize = 0;
				}
				
				InternalSubClose();
				NativeMethods.zipClose(m_zipHandle, null);
                m_zipHandle = null;
			}
			// This is set even when the handle was null, as after a failed constructor.
			m_closed = true;
		}
		
		unsafe void InternalSubClose()
		{
			if (m_subFileOpened)
			{
				void* pTemp = m_zipHandle;
				if (pTemp!=null)
				{
					NativeMethods.zipCloseFileInZip(pTemp);
					m_subFileOpened = false;
				}
			}
		}

		protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			// Native cleanup runs only on explicit disposal; the finalizer path only calls the
			// base class.
			if (disposing)
			{
				try
				{
					DisposeNative();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
