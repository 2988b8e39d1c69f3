/*
 * Builds archives with the framework's ZipArchive and checks that ZipFile reads them back. Entries
 * looked up by name must yield their exact bytes, a Size and CompressedSize matching ZipArchive's
 * figures, and a stream whose Length equals Size. A missing archive must raise
 * FileNotFoundException with a set message, and an absent entry name must return null. Each test
 * writes to a fresh temp file and deletes it in finally.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Xunit;

namespace BusinessObjects.Enterprise.ZipLib.Tests
{
	public class ZipFileTests
	{
		[Fact]
		public void ReadsEntriesByNameWithTheirSizes()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");
			// Thirteen characters repeated 2000 times give 26000 highly repetitive bytes, so
			// Optimal compresses them well below their size.
			byte[] text = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("read me back ", 2000)));
			byte[] stored = Encoding.ASCII.GetBytes("kept as it is");
			long textCompressed;
			try
			{
				using (ZipArchive archive = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
				{
					Write(archive.CreateEntry("a/text.txt", CompressionLevel.Optimal), text);
					Write(archive.CreateEntry("stored.txt", CompressionLevel.NoCompression), stored);
				}
				using (ZipArchive archive = new ZipArchive(File.OpenRead(path)))
				{
					// Taken from the framework reader as the reference value for
					// ZipEntry.CompressedSize below.
					textCompressed = archive.GetEntry("a/text.txt").CompressedLength;
					Assert.Equal(stored.Length, archive.GetEntry("stored.txt").CompressedLength);
				}

				using (ZipFile zip = new ZipFile(path))
				using (ZipEntry first = zip.GetEntry("a/text.txt"))
				using (ZipEntry second = zip.GetEntry("stored.txt"))
				{
					// The second entry is read before the first, so lookups must not depend on
					// archive order.
					Assert.Equal(stored, ReadAll(zip, second));
					Assert.Equal(text, ReadAll(zip, first));
					Assert.Equal(text.Length, first.Size);
					Assert.Equal(textCompressed, first.CompressedSize);
					Assert.Equal(stored.Length, second.Size);
					Assert.Equal(stored.Length, second.CompressedSize);
					// A second Dispose, by the using block, must not free the position again.
					first.Dispose();
				}
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void MissingArchiveOrEntryIsReported()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");
			FileNotFoundException ex = Assert.Throws<FileNotFoundException>(() => new ZipFile(path));
			Assert.Equal(path + " not found", ex.Message);

			try
			{
				using (ZipArchive archive = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
				{
					Write(archive.CreateEntry("present.txt"), new byte[] { 1, 2, 3 });
				}
				using (ZipFile zip = new ZipFile(path))
				{
					// An unknown name must yield null rather than an exception.
					Assert.Null(zip.GetEntry("absent.txt"));
				}
			}
			finally
			{
				File.Delete(path);
			}
		}

		static void Write(ZipArchiveEntry entry, byte[] data)
		{
			using (Stream stream = entry.Open())
			{
				stream.Write(data, 0, data.Length);
			}
		}

		static byte[] ReadAll(ZipFile zip, ZipEntry entry)
		{
			using (Stream stream = zip.GetInputStream(entry))
			using (MemoryStream copy = new MemoryStream())
			{
				// Length must already equal the uncompressed Size before any bytes are read.
				Assert.Equal(entry.Size, stream.Length);
				stream.CopyTo(copy);
				return copy.ToArray();
			}
		}
	}
}
