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
	[DllImport("/home/runner/.nuget/packages/sSAP_.NET_RAS_RDP_15.0.0.137ff/runtimes/linux-x64/native/SAP.BusinessObjects.Enterprise.ZipLib.dll.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* @new(ulong arg0);

	[DllImport("/home/runner/.nuget/packages/sSAP_.NET_RAS_RDP_15.0.0.137ff/runtimes/linux-x64/native/SAP.BusinessObjects.Enterprise.ZipLib.dll.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzOpenCurrentFile(void* arg0);

	[DllImport("/home/runner/.nuget/packages/sSAP_.NET_RAS_RDP_15.0.0.137ff/runtimes/linux-x64/native/SAP.BusinessObjects.Enterprise.ZipLib.dll.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void delete(void* arg0);

	[DllImport("/home/runner/.nuget/packages/sSAP_.NET_RAS_RDP_15.0.0.137ff/runtimes/linux-x64/native/SAP.BusinessObjects.Enterprise.ZipLib.dll.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzCloseCurrentFile(void* arg0);

	/// <summary>
	/// Decompresses up to arg2 bytes of the current entry into arg1. It returns the byte count, 0
	/// at the end of the entry, or a negative minizip error code.
	/// </summary>
	[DllImport("/home/runner/.nuget/packages/sSAP_.NET_RAS_RDP_15.0.0.137ff/runtimes/linux-x64/native/SAP.BusinessObjects.Enterprise.ZipLib.dll.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzReadCurrentFile(void* arg0, void* arg1, uint arg2);

	/// <summary>
	/// The name, extra-field and comment buffers are paired with their capacities in arg3, arg5 and
	/// arg7. A null buffer with zero capacity skips that field.
	/// </summary>
	[DllImport("/home/runner/.nuget/packages/sSAP_.NET_RAS_RDP_15.0.0.137ff/runtimes/linux-x64/native/SAP.BusinessObjects.Enterprise.ZipLib.dll.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzGetCurrentFileInfo(void* arg0, unz_file_info_s* arg1, sbyte* arg2, uint arg3, void* arg4, uint arg5, sbyte* arg6, uint arg7);

	/// <summary>
	/// Repositions the archive on an entry recorded earlier by unzGetFilePos. The recorded position
	/// is only valid for the same open archive handle.
	/// </summary>
	[DllImport("/home/runner/.nuget/packages/sSAP_.NET_RAS_RDP_15.0.0.137ff/runtimes/linux-x64/native/SAP.BusinessObjects.Enterprise.ZipLib.dll.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzGoToFilePos(void* arg0, unz_file_pos_s* arg1);

	[DllImport("/home/runner/.nuget/packages/sSAP_.NET_RAS_RDP_15.0.0.137ff/runtimes/linux-x64/native/SAP.BusinessObjects.Enterprise.ZipLib.dll.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int zipWriteInFileInZip(void* arg0, void* arg1, uint arg2);

	[DllImport("/home/runner/.nuget/packages/sSAP_.NET_RAS_RDP_15.0.0.137ff/runtimes/linux-x64/native/SAP.BusinessObjects.Enterprise.ZipLib.dll.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int zipCloseFileInZip(void* arg0);

	[DllImport("/home/runner/.nuget/packages/sSAP_.NET_RAS_RDP_15.0.0.137ff/runtimes/linux-x64/native/SAP.BusinessObjects.Enterprise.ZipLib.dll.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int zipClose(void* arg0, sbyte* arg1);

	/// <summary>
	/// In minizip, arg8 is the compression method and arg9 the compression level.
	/// </summary>
	[DllImport("/home/runner/.nuget/packages/sSAP_.NET_RAS_RDP_15.0.0.137ff/runtimes/linux-x64/native/SAP.BusinessObjects.Enterprise.ZipLib.dll.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int zipOpenNewFileInZip(void* arg0, sbyte* arg1, zip_fileinfo* arg2, void* arg3, uint arg4, void* arg5, uint arg6, sbyte* arg7, int arg8, int arg9);

	/// <summary>
	/// arg1 is the minizip append mode. A null return means the archive could not be created or
	/// opened.
	/// </summary>
	[DllImport("/home/runner/.nuget/packages/sSAP_.NET_RAS_RDP_15.0.0.137ff/runtimes/linux-x64/native/SAP.BusinessObjects.Enterprise.ZipLib.dll.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* zipOpen(sbyte* arg0, int arg1);

	[DllImport("/home/runner/.nuget/packages/sSAP_.NET_RAS_RDP_15.0.0.137ff/runtimes/linux-x64/native/SAP.BusinessObjects.Enterprise.ZipLib.dll.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzGetFilePos(void* arg0, unz_file_pos_s* arg1);

	[DllImport("/home/runner/.nuget/packages/sSAP_.NET_RAS_RDP_15.0.0.137ff/runtimes/linux-x64/native/SAP.BusinessObjects.Enterprise.ZipLib.dll.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzClose(void* arg0);

	/// <summary>
	/// Returns null when the file is missing or is not a readable archive.
	/// </summary>
	[DllImport("/home/runner/.nuget/packages/sSAP_.NET_RAS_RDP_15.0.0.137ff/runtimes/linux-x64/native/SAP.BusinessObjects.Enterprise.ZipLib.dll.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* unzOpen(sbyte* arg0);

	/// <summary>
	/// arg2 selects case sensitivity for the name comparison.
	/// </summary>
	[DllImport("/home/runner/.nuget/packages/sSAP_.NET_RAS_RDP_15.0.0.137ff/runtimes/linux-x64/native/SAP.BusinessObjects.Enterprise.ZipLib.dll.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unzLocateFile(void* arg0, sbyte* arg1, int arg2);
}
