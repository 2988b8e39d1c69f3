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
	public static extern unsafe void* @new(ulong size);

	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzOpenCurrentFile(void* file);

	[DllImport("libc.so.6", EntryPoint = "free", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void delete(void* pointer);

	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzCloseCurrentFile(void* file);

	/// <summary>
	/// Decompresses up to length bytes of the current entry into buffer. It returns the byte count, 0
	/// at the end of the entry, or a negative minizip error code.
	/// </summary>
	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzReadCurrentFile(void* file, void* buffer, uint length);

	/// <summary>
	/// The name, extra-field and comment buffers are paired with their capacities. A null buffer
	/// with zero capacity skips that field.
	/// </summary>
	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzGetCurrentFileInfo(void* file, unz_file_info_s* fileInfo, sbyte* fileName, uint fileNameBufferSize, void* extraField, uint extraFieldBufferSize, sbyte* comment, uint commentBufferSize);

	/// <summary>
	/// Repositions the archive on an entry recorded earlier by unzGetFilePos. The recorded position
	/// is only valid for the same open archive handle.
	/// </summary>
	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzGoToFilePos(void* file, unz_file_pos_s* filePos);

	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int zipWriteInFileInZip(void* file, void* buffer, uint length);

	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int zipCloseFileInZip(void* file);

	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int zipClose(void* file, sbyte* globalComment);

	/// <summary>
	/// In minizip, method is the compression method and level the zlib compression level.
	/// </summary>
	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int zipOpenNewFileInZip(void* file, sbyte* fileName, zip_fileinfo* fileInfo, void* localExtraField, uint localExtraFieldSize, void* globalExtraField, uint globalExtraFieldSize, sbyte* comment, int method, int level);

	/// <summary>
	/// append is the minizip append mode. A null return means the archive could not be created or
	/// opened.
	/// </summary>
	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* zipOpen(sbyte* pathName, int append);

	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzGetFilePos(void* file, unz_file_pos_s* filePos);

	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzClose(void* file);

	/// <summary>
	/// Returns null when the file is missing or is not a readable archive.
	/// </summary>
	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* unzOpen(sbyte* path);

	/// <summary>
	/// caseSensitivity selects how names are compared: 1 case-sensitively, 2 not, and 0 as the
	/// platform does.
	/// </summary>
	[DllImport("libminizip.so.1", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzLocateFile(void* file, sbyte* fileName, int caseSensitivity);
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
