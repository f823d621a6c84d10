// Stand-in for the maker's shared data-access library (Bralerio.Shared.DataAccess), which can't be
// had here. It holds only what DataDownload calls, written from those calls, and runs the stored
// procedures on MariaDB through MySqlConnector in place of SQL Server.
using System;
using System.Configuration;
using System.Data;
using System.IO;
using MySqlConnector;

namespace Bralerio.Shared.DataAccess
{
    public class DataLib
    {
        private MySqlConnection connection;

        /// <summary>
        /// Opens the connection string named dbSourceKey in the settings file at configFilePath; a
        /// relative path is taken from the application's base folder.
        /// </summary>
        public DataLib(string dbSourceKey, string configFilePath)
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, configFilePath);
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            connection = new MySqlConnection(config.ConnectionStrings.ConnectionStrings[dbSourceKey].ConnectionString);
            connection.Open();
        }

        /// <summary>
        /// Runs the command and returns every result set as a table. A stored procedure parameter
        /// that the caller leaves out is NULL; SQL Server's "Database..Procedure" is "Database.Procedure".
        /// </summary>
        public DataSet ExecuteDataset(CommandType commandType, string commandText, params IDbDataParameter[] parameters)
        {
            using (MySqlCommand command = new MySqlCommand(commandText.Replace("..", "."), connection))
            {
                command.CommandType = commandType;
                if (commandType == CommandType.StoredProcedure)
                {
                    MySqlCommandBuilder.DeriveParameters(command);
                    foreach (MySqlParameter derived in command.Parameters)
                    {
                        derived.Value = DBNull.Value;
                    }
                }
                foreach (IDbDataParameter given in parameters)
                {
                    string name = given.ParameterName.TrimStart('@');
                    if (command.Parameters.Contains(name))
                    {
                        command.Parameters[name].Value = given.Value;
                    }
                    else
                    {
                        command.Parameters.AddWithValue(name, given.Value);
                    }
                }
                DataSet ds = new DataSet();
                new MySqlDataAdapter(command).Fill(ds);
                return ds;
            }
        }

        public void Close()
        {
            connection.Close();
        }
    }
}
