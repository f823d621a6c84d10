/*
 * Checks the fund-side calls of DataDownload against known data. xUnit builds a fresh instance for
 * each test, so the constructor empties and refills UMAMCMast and UMNAV before every call. Each
 * test then reads back the zip named in the response through TestData.ReadZip, or checks the NAV
 * strings returned. Parallel runs are turned off for the assembly, so no two tests touch these
 * tables at once.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace WMDownloadService.Tests
{
    public class FundDownloadTests
    {
        private readonly DataDownload service = new DataDownload();

        public FundDownloadTests()
        {
            TestData.Execute("DELETE FROM UMAMCMast; DELETE FROM UMNAV");
            TestData.Execute("INSERT INTO UMAMCMast VALUES (@p0, @p1), (@p2, @p3), (@p4, @p5)", 1, "Alpha AMC", 2, "Beta AMC", 3, "Gamma AMC");
            // Three NAV rows fall in March 2026 and one in February, so a March range should give
            // three rows and leave the February one out.
            TestData.Execute("INSERT INTO UMNAV VALUES (10, @p0, 101.25), (10, @p1, 102.5), (11, @p2, 20.1), (11, @p3, 19.9)",
                new DateTime(2026, 3, 1), new DateTime(2026, 3, 2), new DateTime(2026, 3, 3), new DateTime(2026, 2, 1));
        }

        [Fact]
        public void AllGivesTheThirtyTablesWithNavsOfTheRange()
        {
            DownloadRespInfo result = service.GetDownloadInfo(new DownloadReqInfo { Type = (int)DownloadType.All, NavFromDate = new DateTime(2026, 3, 1), NavToDate = new DateTime(2026, 3, 31) });

            Assert.Equal("Success", result.Status);
            DataSet ds = TestData.ReadZip(result.FileName);
            Assert.Equal(30, ds.Tables.Count);
            Assert.Equal(new[] { "Alpha AMC", "Beta AMC", "Gamma AMC" }, ds.Tables["UMAMCMast"].Rows.Cast<DataRow>().Select(r => (string)r["AMCName"]));
            // Only the days are compared, and they are sorted first because the test fixes no row
            // order for the full download.
            Assert.Equal(new[] { 1, 2, 3 }, ds.Tables["UMNAV"].Rows.Cast<DataRow>().Select(r => ((DateTime)r["NAVDate"]).Day).OrderBy(d => d));
            Assert.NotNull(ds.Tables["UMFundLoadText"]);
        }

        [Fact]
        public void PagedTypeGivesThePageAndTheCountOfAllRows()
        {
            // From and To are one-based inclusive positions, so 2 to 3 of the three AMCs gives
            // Beta and Gamma, while TotalCount still counts all three rows.
            DownloadRespInfo result = service.GetDownloadInfo(new DownloadReqInfo { Type = (int)DownloadType.AMC, From = 2, To = 3 });

            Assert.Equal("Success", result.Status);
            Assert.Equal(3, result.TotalCount);
            DataTable table = TestData.ReadZip(result.FileName).Tables["UMAMCMast"];
            Assert.Equal(new[] { "AMCCode", "AMCName" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { "Beta AMC", "Gamma AMC" }, table.Rows.Cast<DataRow>().Select(r => (string)r["AMCName"]));
        }

        [Fact]
        public void EmptyPageIsSuccessWithTotalCountZero()
        {
            // A page past the last row is expected to report TotalCount 0 rather than 3.
            DownloadRespInfo result = service.GetDownloadInfo(new DownloadReqInfo { Type = (int)DownloadType.AMC, From = 50, To = 60 });

            Assert.Equal("Success", result.Status);
            Assert.Equal(0, result.TotalCount);
        }

        [Fact]
        public void GetNavGivesThePageOfTheDateRange()
        {
            // Of the three March rows, positions 2 and 3 are the 2 March and 3 March NAVs, each
            // written as code|date|value with four decimals.
            NavRespInfo result = service.GetNav(new NavReqInfo { From = 2, To = 3, FromDate = "2026-03-01", ToDate = "2026-03-31" });

            Assert.Equal("Success", result.Status);
            Assert.Equal(3, result.TotalCount);
            Assert.Equal(new[] { "10|2026-03-02|102.5000", "11|2026-03-03|20.1000" }, result.NavDetails);
        }
    }
}
