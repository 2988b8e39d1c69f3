/*
 * Reads entries out of a minizip archive and reports failures. ZipEntry records the current
 * entry's native position and sizes from a shared unzip handle. ZipDeflateStream opens that
 * handle's current entry and copies decompressed bytes through a reusable native buffer into
 * managed arrays. ZipException builds its messages from a reason code. Because the handle is
 * shared, a stream reads whichever entry the handle is on when the stream is built, and
 * moveZipToPos can put it back on a given entry. Closing the stream frees its buffer and closes
 * the current entry only once.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace BusinessObjects.Enterprise.ZipLib
{
	public class ZipEntry : IDisposable
	{
		/// <summary>
		/// Null for entries made with the name-only constructor; otherwise it is allocated in the
		/// constructor and freed by ReleaseFilePos.
		/// </summary>
		private unsafe unz_file_pos_s* m_filePos;

		private unsafe void* m_zipHandle;

		private long m_compressedSize;

		private long m_fullSize;

		private string m_EntryName;

		private ZipFile m_parent;

		/// <summary>
		/// An entry to write with ZipOutputStream.PutNextEntry. It holds no native position.
		/// </summary>
		public ZipEntry(string name)
		{
			m_EntryName = name;
		}

		/// <summary>
		/// The archive's current entry, as unzLocateFile left it. Its position comes from the native
		/// allocator, as ReleaseFilePos requires.
		/// </summary>
		internal unsafe ZipEntry(ZipFile parent, void* zipHandle, string name)
		{
			m_parent = parent;
			m_zipHandle = zipHandle;
			m_EntryName = name;
			m_filePos = (unz_file_pos_s*)NativeMethods.@new((ulong)sizeof(unz_file_pos_s));
			NativeMethods.unzGetFilePos(zipHandle, m_filePos);
			unz_file_info_s info;
			// Only the two sizes are kept from the info struct; the name, extra field and comment
			// are not fetched.
			NativeMethods.unzGetCurrentFileInfo(zipHandle, &info, null, 0, null, 0, null, 0);
			m_compressedSize = (long)info.compressed_size;
			m_fullSize = (long)info.uncompressed_size;
		}

		public long Size
		{
			get
			{
				return m_fullSize;
			}
			private set
			{
			}
		}

		public long CompressedSize
		{
			get
			{
				return m_compressedSize;
			}
			private set
			{
				m_compressedSize = value;
			}
		}

		/// <summary>
		/// m_filePos is freed with delete, so it must have come from the native allocator. Clearing it
		/// makes a repeated Dispose free nothing.
		/// </summary>
		private unsafe void ReleaseFilePos()
		{
			NativeMethods.delete((void*)m_filePos);
			m_filePos = null;
		}

		/// <summary>
		/// Makes this entry the archive's current one again, even after other entries were found.
		/// </summary>
		internal unsafe void moveZipToPos()
		{
			NativeMethods.unzGoToFilePos(m_zipHandle, m_filePos);
		}

		internal unsafe void* getZipHandle()
		{
			return m_zipHandle;
		}

		internal string getEntryName()
		{
			return m_EntryName;
		}

		internal ZipFile getZipFile()
		{
			return m_parent;
		}

		/// <summary>
		/// The shared handle is not closed here; only the position memory is freed.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				ReleaseFilePos();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
	public class ZipDeflateStream : Stream
	{
		/// <summary>
		/// Supplies the handle for every native call, and ReleaseEntry clears it only after
		/// InternalClose has used it.
		/// </summary>
		private ZipEntry m_ZipEntry;

		private ZipFile m_ZipFile;

		private bool m_closed;

		/// <summary>
		/// Native staging buffer for Read, grown to the largest count asked for so far;
		/// m_CurrentBufferSize holds its capacity.
		/// </summary>
		private unsafe sbyte* m_CurrentBuffer;

		private int m_CurrentBufferSize;

		public override long Length
		{
			get
			{
				return m_ZipEntry.Size;
			}
		}

		public override bool CanRead
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return true;
			}
		}

		public override bool CanSeek
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		public override bool CanWrite
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		public override long Position
		{
			get
			{
				return 0L;
			}
			set
			{
			}
		}

		public override void Flush()
		{
		}

		public override long Seek(long pos, SeekOrigin origin)
		{
			return 0L;
		}

		public override void SetLength(long len)
		{
		}

		public unsafe override int Read(byte[] buffer, int offset, int count)
		{
			// Example: a Read of 4096 and then one of 1024 allocates once, 4096 bytes, and reuses
			// that buffer; a later Read of 8192 frees it and allocates 8192.
			if (count > m_CurrentBufferSize)
			{
				sbyte* currentBuffer = m_CurrentBuffer;
				if (currentBuffer != null)
				{
					NativeMethods.delete((void*)currentBuffer);
				}
				m_CurrentBufferSize = count;
				m_CurrentBuffer = (sbyte*)NativeMethods.@new((ulong)count);
			}
			// Catches a failed allocation, since malloc returns null, and turns it into a
			// ZipException whose message is Out of memory.
			if (m_CurrentBuffer == null)
			{
				throw new ZipException(null, ZipException.Reason.rOutOfMemory);
			}
			// Decompresses into the start of the native buffer, then copies result bytes into
			// buffer from offset onward; at the end of the entry result is 0 and nothing is
			// copied.
			int result = NativeMethods.unzReadCurrentFile(m_ZipEntry.getZipHandle(), m_CurrentBuffer, (uint)count);
			Marshal.Copy((IntPtr)m_CurrentBuffer, buffer, offset, result);
			return result;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
		}

		public override void Close()
		{
			InternalClose();
		}

		private void ReleaseEntry()
		{
			InternalClose();
			m_ZipEntry = null;
		}

		private unsafe void InternalClose()
		{
			// m_closed lets the native close run at most once, so Close followed by Dispose closes
			// the entry a single time.
			if (!m_closed)
			{
				sbyte* currentBuffer = m_CurrentBuffer;
				if (currentBuffer != null)
				{
					NativeMethods.delete((void*)currentBuffer);
					m_CurrentBuffer = null;
					m_CurrentBufferSize = 0;
				}
				NativeMethods.unzCloseCurrentFile(m_ZipEntry.getZipHandle());
			}
			m_closed = true;
		}

		internal unsafe ZipDeflateStream(ZipEntry entry)
		{
			// The flag lets finally tell a normal exit from an exception, such as a null entry
			// making getZipFile throw, so the base Stream is disposed only on failure.
			bool bSucceeded = false;
			try
			{
				m_CurrentBuffer = null;
				m_CurrentBufferSize = 0;
				m_ZipEntry = entry;
				m_ZipFile = entry.getZipFile();
				NativeMethods.unzOpenCurrentFile(entry.getZipHandle());
				bSucceeded = true;
			}
			finally
			{
				if (!bSucceeded)
				{
					base.Dispose(true);
				}
			}
		}

		/// <summary>
		/// With disposing, the entry is closed and released first, and base.Dispose(true) still
		/// runs in finally if that throws; the return skips the base.Dispose(false) used on the
		/// other path.
		/// </summary>
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					ReleaseEntry();
					return;
				}
				finally
				{
					base.Dispose(true);
				}
			}
			base.Dispose(false);
		}
	}
	[Serializable]
	public class ZipException : Exception
	{
		internal enum Reason : int
		{
			rUnableToOpenZipFile,
			rOutOfMemory,
			rUnableToAddEntry
		}

		internal ZipException(string msgParameter, Reason reason)
			: base(getFullMessage(msgParameter, reason))
		{
		}

		protected ZipException(SerializationInfo serInfo, StreamingContext streamCont)
			: base(serInfo, streamCont)
		{
		}

		public ZipException(string msg, Exception ex)
			: base(msg, ex)
		{
		}

		public ZipException()
		{
		}

		public ZipException(string message)
			: base(message)
		{
		}

		internal static string getFullMessage(string msgParameter, Reason re)
		{
			switch (re)
			{
			// Example: ("a.zip", rUnableToOpenZipFile) gives "Unable to open file a.zip", while
			// rOutOfMemory falls to default and ignores msgParameter.
			case Reason.rUnableToOpenZipFile:
				return "Unable to open file " + msgParameter;
			case Reason.rUnableToAddEntry:
				return "Unable to add entry " + msgParameter;
			default:
				return "Out of memory";
			}
		}
	}
}
