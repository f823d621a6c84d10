/*
 * Checks the MI calls of DataDownload, which read tables in the MIWebServices database. Before
 * each test the constructor resets UXInsuMast to four insurers and UXNAVHist to four NAVs. The
 * paged calls are checked for filtering by MaxID as well as by page and date range.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace WMDownloadService.Tests
{
    public class MIDownloadTests
    {
        private readonly DataDownload service = new DataDownload();

        public MIDownloadTests()
        {
            TestData.Execute("DELETE FROM MIWebServices.UXInsuMast; DELETE FROM MIWebServices.UXNAVHist");
            TestData.Execute("INSERT INTO MIWebServices.UXInsuMast VALUES (@p0, @p1), (@p2, @p3), (@p4, @p5), (@p6, @p7)", 1, "Alpha Life", 2, "Beta Life", 3, "Gamma Life", 4, "Delta Life");
            TestData.Execute("INSERT INTO MIWebServices.UXNAVHist VALUES (1, 5, @p0, 10.5), (2, 5, @p1, 11.25), (3, 6, @p2, 20.75), (4, 6, @p3, 21)",
                new DateTime(2026, 3, 1), new DateTime(2026, 3, 2), new DateTime(2026, 3, 3), new DateTime(2026, 4, 1));
        }

        [Fact]
        public void MIAllGivesTheTwentyEightTablesWithNavsOfTheRange()
        {
            DownloadRespInfo result = service.GetMIDownloadInfo(new DownloadReqInfo { MIType = (int)MITypes.MIAll, NavFromDate = new DateTime(2026, 3, 1), NavToDate = new DateTime(2026, 3, 31) });

            Assert.Equal("Success", result.Status);
            DataSet ds = TestData.ReadZip(result.FileName);
            // 28 is one table for each MITypes member after MIAll. With no MaxID set, all four
            // insurers come back, while the April NAV, ID 4, falls outside the range.
            Assert.Equal(28, ds.Tables.Count);
            Assert.Equal(4, ds.Tables["UXInsuMast"].Rows.Count);
            Assert.Equal(new[] { 1, 2, 3 }, ds.Tables["UXNAVHist"].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["ID"])));
            Assert.NotNull(ds.Tables["UXPremAllocChar"]);
        }

        [Fact]
        public void PagedMITypeGivesOnlyRowsAboveMaxID()
        {
            // MaxID 1 drops ID 1, which leaves three rows for TotalCount, and positions 1 to 2 of
            // those are Beta and Gamma.
            DownloadRespInfo result = service.GetMIDownloadInfo(new DownloadReqInfo { MIType = (int)MITypes.MIInsur, From = 1, To = 2, MaxID = 1 });

            Assert.Equal("Success", result.Status);
            Assert.Equal(3, result.TotalCount);
            DataTable table = TestData.ReadZip(result.FileName).Tables["UXInsuMast"];
            Assert.Equal(new[] { "ID", "InsuName" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { "Beta Life", "Gamma Life" }, table.Rows.Cast<DataRow>().Select(r => (string)r["InsuName"]));
        }

        [Fact]
        public void GetMINavGivesRowsAboveMaxIDWithinTheDates()
        {
            // ID 1 is cut by MaxID and ID 4 by the dates, which leaves IDs 2 and 3, each written
            // as ID|fund|date|value with four decimals.
            NavRespInfo result = service.GetMINav(new NavReqInfo { From = 1, To = 10, FromDate = "2026-03-01", ToDate = "2026-03-31", MaxID = 1 });

            Assert.Equal("Success", result.Status);
            Assert.Equal(2, result.TotalCount);
            Assert.Equal(new[] { "2|5|2026-03-02|11.2500", "3|6|2026-03-03|20.7500" }, result.NavDetails);
        }

        [Fact]
        public void UnlistedMITypeFails()
        {
            // 99 matches no MITypes value, and the call is expected to return Failed with code 111
            // rather than throw.
            DownloadRespInfo result = service.GetMIDownloadInfo(new DownloadReqInfo { MIType = 99 });

            Assert.Equal("Failed", result.Status);
            Assert.Equal("111", result.ErrorCode);
        }
    }
}
