/*
 * Checks three parts of DataDownload: the market snapshot, the chunked file download and the
 * cleanup of temp files. The file tests work in the folder named by the TempFiles setting and join
 * file names to it by plain concatenation, so that setting has to end with a path separator.
 */
using System;
using System.Configuration;
using System.IO;
using Xunit;

namespace WMDownloadService.Tests
{
    public class SensexAndFileTests
    {
        private readonly DataDownload service = new DataDownload();
        private readonly string tempFiles = ConfigurationManager.AppSettings["TempFiles"];

        [Fact]
        public void GetSensexInfoReturnsTheNewestRow()
        {
            TestData.Execute("DELETE FROM SensexData");
            TestData.Execute("INSERT INTO SensexData VALUES (@p0, 80000, 100, 24000, 20, 75000, -50, 90000, 300)", new DateTime(2026, 1, 5, 15, 30, 0));
            // The second row is one day newer, so it is the one expected back, negative changes
            // included.
            TestData.Execute("INSERT INTO SensexData VALUES (@p0, 81234.5, -12.25, 24567.8, -3.5, 76000, 150, 91000, -200)", new DateTime(2026, 1, 6, 15, 30, 0));

            SensexOutputInfo result = service.GetSensexInfo(new SensexInputInfo());

            Assert.Equal("Success", result.Status);
            // Ason is compared with Convert.ToString of the date, so the expected text follows the
            // current culture's date format.
            Assert.Equal(Convert.ToString(new DateTime(2026, 1, 6, 15, 30, 0)), result.Ason);
            Assert.Equal(new[] { 81234.5, -12.25, 24567.8, -3.5, 76000, 150, 91000, -200 },
                new[] { result.Sensex, result.SensexChange, result.Nifty, result.NiftyChange, result.Gold, result.GoldChange, result.Silver, result.SilverChange });
        }

        [Fact]
        public void GetSensexInfoFailsOnAnEmptyTable()
        {
            // With no rows the call is expected to return Failed with code 111 instead of
            // throwing.
            TestData.Execute("DELETE FROM SensexData");

            SensexOutputInfo result = service.GetSensexInfo(new SensexInputInfo());

            Assert.Equal("Failed", result.Status);
            Assert.Equal("111", result.ErrorCode);
        }

        [Fact]
        public void GetDownloadFileReturnsTheFileInOneMegabyteChunks()
        {
            const int chunk = 1048576;
            // 2,098,152 bytes make two full chunks of 1,048,576 bytes plus a 1,000-byte remainder.
            // The fixed seed gives the same bytes on every run.
            byte[] bytes = new byte[2 * chunk + 1000];
            new Random(7).NextBytes(bytes);
            Directory.CreateDirectory(tempFiles);
            File.WriteAllBytes(tempFiles + "CHUNKS.ZIP", bytes);

            // Position is a one-based chunk number, and the third position returns only the
            // 1,000-byte remainder.
            RespFileInfo first = service.GetDownloadFile(new ReqFileInfo { Position = 1, FileName = "CHUNKS.ZIP" });
            RespFileInfo middle = service.GetDownloadFile(new ReqFileInfo { Position = 2, FileName = "CHUNKS.ZIP" });
            RespFileInfo last = service.GetDownloadFile(new ReqFileInfo { Position = 3, FileName = "CHUNKS.ZIP" });

            Assert.Equal(bytes.Length, first.TotalSize);
            // ChunkSize is expected to be 2, which is 2,098,152 / 1,048,576 rounded down, not the
            // three positions that hold data.
            Assert.Equal(2, first.ChunkSize);
            Assert.Equal(Convert.ToBase64String(bytes, 0, chunk), first.File);
            Assert.Equal(Convert.ToBase64String(bytes, chunk, chunk), middle.File);
            Assert.Equal(Convert.ToBase64String(bytes, 2 * chunk, 1000), last.File);
            // Past the last chunk File is null, while a missing file puts the text File Not Found
            // in File.
            Assert.Null(service.GetDownloadFile(new ReqFileInfo { Position = 4, FileName = "CHUNKS.ZIP" }).File);
            Assert.Equal("File Not Found", service.GetDownloadFile(new ReqFileInfo { Position = 1, FileName = "MISSING.ZIP" }).File);
        }

        [Fact]
        public void ClearFilesRemovesFilesOfEarlierDaysOnly()
        {
            Directory.CreateDirectory(tempFiles);
            File.WriteAllText(tempFiles + "OLD.XML", "old");
            // Two days back is before today, so OLD.XML should be removed, while NEW.XML, written
            // just now, stays.
            File.SetLastWriteTime(tempFiles + "OLD.XML", DateTime.Today.AddDays(-2));
            File.WriteAllText(tempFiles + "NEW.XML", "new");

            Assert.True(service.ClearFiles());

            Assert.False(File.Exists(tempFiles + "OLD.XML"));
            Assert.True(File.Exists(tempFiles + "NEW.XML"));
        }
    }
}
