/*
 * Writes archives with ZipOutputStream and checks them with the framework's ZipArchive: entry
 * names and order, exact contents, and compressed sizes that depend on Level. A second test
 * expects a path in a nonexistent directory to raise ZipException with a set message.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Xunit;

namespace BusinessObjects.Enterprise.ZipLib.Tests
{
	public class ZipOutputStreamTests
	{
		[Fact]
		public void WritesEntriesThatAStandardReaderReads()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");
			// Twelve characters times 500 give 6000 bytes, written as 1000 plus 5000 to check that
			// several Write calls fill one entry.
			byte[] text = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("zip library ", 500)));
			byte[] noise = new byte[3000];
			// Seed 7 makes the random bytes repeatable, and such bytes barely compress.
			new Random(7).NextBytes(noise);
			try
			{
				using (ZipOutputStream zip = new ZipOutputStream(path))
				{
					zip.PutNextEntry(new ZipEntry("text.txt"));
					zip.Write(text, 0, 1000);
					zip.Write(text, 1000, text.Length - 1000);
					zip.CloseEntry();
					zip.Level = 0;
					zip.PutNextEntry(new ZipEntry("dir/noise.bin"));
					zip.Write(noise, 0, noise.Length);
					zip.CloseEntry();
					// The entry is closed, so this write must not reach it.
					zip.Write(noise, 0, 10);
				}

				using (ZipArchive archive = new ZipArchive(File.OpenRead(path)))
				{
					// Exactly two entries, in write order, so the stray write after CloseEntry
					// must not add one.
					Assert.Equal(new[] { "text.txt", "dir/noise.bin" }, archive.Entries.Select(e => e.FullName));
					ZipArchiveEntry first = archive.GetEntry("text.txt");
					ZipArchiveEntry second = archive.GetEntry("dir/noise.bin");
					Assert.Equal(text, ReadAll(first));
					Assert.Equal(noise, ReadAll(second));
					Assert.True(first.CompressedLength < text.Length);
					Assert.True(second.CompressedLength >= noise.Length);
				}
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void PathThatCannotBeCreatedThrowsZipException()
		{
			// The Guid-named parent directory does not exist, so the file cannot be created.
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "out.zip");
			ZipException ex = Assert.Throws<ZipException>(() => new ZipOutputStream(path));
			Assert.Equal("Unable to open file " + path, ex.Message);
		}

		static byte[] ReadAll(ZipArchiveEntry entry)
		{
			using (Stream stream = entry.Open())
			using (MemoryStream copy = new MemoryStream())
			{
				stream.CopyTo(copy);
				return copy.ToArray();
			}
		}
	}
}
