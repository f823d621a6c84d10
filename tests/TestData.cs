using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using Bralerio.Shared.DataAccess;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WMDownloadService.Tests
{
    internal static class TestData
    {
        /// <summary>
        /// Runs the tests' own SQL on the service's databases, values as parameters @p0, @p1, ...
        /// </summary>
        public static void Execute(string sql, params object[] values)
        {
            DataLib dataLib = new DataLib(ConfigurationManager.AppSettings["DBSourceKey"], ConfigurationManager.AppSettings["ConfigFilePath"]);
            try
            {
                IDbDataParameter[] parameter = new IDbDataParameter[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    parameter[i] = new SqlParameter("@p" + i, values[i]);
                }
                dataLib.ExecuteDataset(CommandType.Text, sql, parameter);
            }
            finally
            {
                dataLib.Close();
            }
        }

        /// <summary>
        /// Reads the XML in a zip that a download call made in TempFiles back into a DataSet.
        /// </summary>
        public static DataSet ReadZip(string zipName)
        {
            DataSet ds = new DataSet();
            using (ZipFile zip = new ZipFile(ConfigurationManager.AppSettings["TempFiles"] + zipName))
            {
                ds.ReadXml(zip.GetInputStream(zip[0]));
            }
            return ds;
        }
    }
}
