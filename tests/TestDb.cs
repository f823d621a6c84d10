using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using Bralerio.Shared.DataAccess;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WMDownloadService.Tests
{
    /// <summary>
    /// Puts the tests' own rows into the service's databases, values as parameters @p0, @p1, ...
    /// </summary>
    internal static class TestDb
    {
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
    }
}
