using System.Runtime.InteropServices;
using System.Security;

/// <summary>
/// Thin bindings to the native unzip engine. Every entry point uses cdecl with exact names. Return
/// codes follow minizip, where zero means success and negative values mean errors.
/// </summary>
internal static class NativeMethods
{
	/// <summary>
	/// Allocates the given number of bytes in native memory. Any pointer it returns must later be
	/// released with delete, never with a managed free.
	/// </summary>
	[DllImport("libc.so.6", EntryPoint = "malloc", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* @new(ulong arg0);

	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzOpenCurrentFile(void* arg0);

	[DllImport("libc.so.6", EntryPoint = "free", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void delete(void* arg0);

	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzCloseCurrentFile(void* arg0);

	/// <summary>
	/// Decompresses up to arg2 bytes of the current entry into arg1. It returns the byte count, 0
	/// at the end of the entry, or a negative minizip error code.
	/// </summary>
	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzReadCurrentFile(void* arg0, void* arg1, uint arg2);

	/// <summary>
	/// The name, extra-field and comment buffers are paired with their capacities in arg3, arg5 and
	/// arg7. A null buffer with zero capacity skips that field.
	/// </summary>
	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzGetCurrentFileInfo(void* arg0, unz_file_info_s* arg1, sbyte* arg2, uint arg3, void* arg4, uint arg5, sbyte* arg6, uint arg7);

	/// <summary>
	/// Repositions the archive on an entry recorded earlier by unzGetFilePos. The recorded position
	/// is only valid for the same open archive handle.
	/// </summary>
	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzGoToFilePos(void* arg0, unz_file_pos_s* arg1);

	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int zipWriteInFileInZip(void* arg0, void* arg1, uint arg2);

	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int zipCloseFileInZip(void* arg0);

	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int zipClose(void* arg0, sbyte* arg1);

	/// <summary>
	/// In minizip, arg8 is the compression method and arg9 the compression level.
	/// </summary>
	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int zipOpenNewFileInZip(void* arg0, sbyte* arg1, zip_fileinfo* arg2, void* arg3, uint arg4, void* arg5, uint arg6, sbyte* arg7, int arg8, int arg9);

	/// <summary>
	/// arg1 is the minizip append mode. A null return means the archive could not be created or
	/// opened.
	/// </summary>
	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* zipOpen(sbyte* arg0, int arg1);

	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzGetFilePos(void* arg0, unz_file_pos_s* arg1);

	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzClose(void* arg0);

	/// <summary>
	/// Returns null when the file is missing or is not a readable archive.
	/// </summary>
	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* unzOpen(sbyte* arg0);

	/// <summary>
	/// arg2 selects case sensitivity for the name comparison.
	/// </summary>
	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzLocateFile(void* arg0, sbyte* arg1, int arg2);
}

// The fields of these structs are written by the native side only.
#pragma warning disable CS0649

/// <summary>
/// minizip's recorded entry position (unzip.h). uLong is 8 bytes on 64-bit Linux.
/// </summary>
internal struct unz_file_pos_s
{
	public ulong pos_in_zip_directory;
	public ulong num_of_file;
}

/// <summary>
/// minizip's entry date (unzip.h), where uInt is 4 bytes.
/// </summary>
internal struct tm_unz_s
{
	public uint tm_sec;
	public uint tm_min;
	public uint tm_hour;
	public uint tm_mday;
	public uint tm_mon;
	public uint tm_year;
}

/// <summary>
/// minizip's entry information (unzip.h). unzGetCurrentFileInfo writes the whole struct, so every
/// field is declared even where only the sizes are read.
/// </summary>
internal struct unz_file_info_s
{
	public ulong version;
	public ulong version_needed;
	public ulong flag;
	public ulong compression_method;
	public ulong dosDate;
	public ulong crc;
	public ulong compressed_size;
	public ulong uncompressed_size;
	public ulong size_filename;
	public ulong size_file_extra;
	public ulong size_file_comment;
	public ulong disk_num_start;
	public ulong internal_fa;
	public ulong external_fa;
	public tm_unz_s tmu_date;
}

/// <summary>
/// minizip's new-entry information (zip.h). It is only ever passed as null, so no field is declared.
/// </summary>
internal struct zip_fileinfo
{
}
