using System;
using System.IO;
using BusinessObjects.Enterprise.ZipLib;

/// <summary>
/// Writes each given file into the archive under its file name, then reads every entry back.
/// Usage: dotnet run --project example -- archive.zip file...
/// </summary>
static class Program
{
	static void Main(string[] args)
	{
		string archive = args[0];
		using (ZipOutputStream zip = new ZipOutputStream(archive))
		{
			for (int i = 1; i < args.Length; i++)
			{
				byte[] data = File.ReadAllBytes(args[i]);
				zip.PutNextEntry(new ZipEntry(Path.GetFileName(args[i])));
				zip.Write(data, 0, data.Length);
				zip.CloseEntry();
			}
		}

		using (ZipFile zip = new ZipFile(archive))
		{
			for (int i = 1; i < args.Length; i++)
			{
				string name = Path.GetFileName(args[i]);
				using (ZipEntry entry = zip.GetEntry(name))
				using (Stream stream = zip.GetInputStream(entry))
				{
					long read = 0;
					byte[] buffer = new byte[4096];
					int count;
					while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
					{
						read += count;
					}
					Console.WriteLine(name + ": size " + entry.Size + ", compressed " + entry.CompressedSize + ", read " + read);
				}
			}
		}
	}
}
