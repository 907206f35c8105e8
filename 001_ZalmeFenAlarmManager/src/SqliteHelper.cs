/*
 * Thin static wrapper over System.Data.SQLite in which each call opens its own connection from one
 * shared connection string and disposes it before returning. The static constructor picks the
 * database folder once per process, from the LocalDataPath app setting when present and the
 * application base directory otherwise. The single-statement methods log a SQLiteException under
 * the Alarm category and return -1 or null instead of throwing. Other exception types propagate to
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using ZallaVoGeneralLog.Extension;

namespace ZalmeFen.AlarmManager
{
    public class SqliteHelper
    {
        /// <summary>
        /// Public and static, so other code can read or replace it after the static constructor
        /// sets it.
        /// </summary>
        public static string conStr;

        static SqliteHelper()
        {
            string _pathDefault = AppDomain.CurrentDomain.BaseDirectory;
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // The setting's value replaces the base directory whole; it is not combined with it.
            if (config.AppSettings.Settings.AllKeys.ToList().Contains("LocalDataPath"))
            {
                _pathDefault = config.AppSettings.Settings["LocalDataPath"].Value;
            }
            // The file path is always <base>/Database/MaxwellDatabase.db under the chosen base
            // folder.
            conStr = string.Format("Data Source= {0}; Integrated Security='True';Version=3;", System.IO.Path.Combine(_pathDefault, "Database", "MaxwellDatabase.db"));
        }

        /// <summary>
        /// Returns the affected row count, or -1 after a logged SQLite error; a null parameter
        /// array is skipped.
        /// </summary>
        public static int ExecuteNonQuery(string cmdText, params SQLiteParameter[] paramters)
        {
            using (var conn = new SQLiteConnection(conStr))
            {
                try
                {
                    conn.Open();
                    using (var cmd = new SQLiteCommand(conn))
                    {
                        cmd.CommandText = cmdText;
                        if (paramters != null)
                            cmd.Parameters.AddRange(paramters);
                        return cmd.ExecuteNonQuery();
                    }
                }
                catch (SQLiteException e)
                {
                    LogManagerExtension.LogErrorWrite(e.Message, "Alarm");
                }

                return -1;
            }
        }

        /// <summary>
        /// Runs one command once per parameter set inside a single transaction, so either every row
        /// is applied or, after a SQLite error, none is.
        /// </summary>
        public static bool ExecuteBatchInsert(string cmdText, List<SQLiteParameter[]> paramtersList)
        {
            bool result = true;
            // A null or empty list returns false without opening a connection.
            if (paramtersList == null || paramtersList.Count == 0)
                return false;
            using (var conn = new SQLiteConnection(conStr))
            {
                try
                {
                    conn.Open();

                    using (var transaction = conn.BeginTransaction())
                    {
                        try
                        {
                            using (var cmd = new SQLiteCommand(conn))
                            {
                                cmd.CommandText = cmdText;

                                foreach (var paramters in paramtersList)
                                {
                                    // Null or empty sets are skipped; a list made only of those
                                    // still commits and returns true.
                                    if (paramters == null || paramters.Count() == 0)
                                        continue;
                                    // The command object is reused, so the previous row's
                                    // parameters must be cleared first.
                                    cmd.Parameters.Clear();
                                    cmd.Parameters.AddRange(paramters);
                                    cmd.ExecuteNonQuery();
                                }
                            }

                            transaction.Commit();
                        }
                        catch (SQLiteException e)
                        {
                            transaction.Rollback();
                            // The rethrown error reaches the outer catch, which returns false
                            // without logging.
                            throw e;
                        }
                    }
                }
                catch (SQLiteException)
                {
                    result = false;
                }
                return result;
            }
        }

        /// <summary>
        /// A null return means either a logged SQLite error or a query with no result row.
        /// </summary>
        public static object ExecuteScalar(string cmdText, params SQLiteParameter[] parameters)
        {
            using (var conn = new SQLiteConnection(conStr))
            {
                try
                {
                    conn.Open();
                    using (var cmd = new SQLiteCommand(conn))
                    {
                        cmd.CommandText = cmdText;
                        cmd.Parameters.AddRange(parameters);
                        return cmd.ExecuteScalar();
                    }
                }
                catch (SQLiteException e)
                {
                    LogManagerExtension.LogErrorWrite(e.Message, "Alarm");
                }
                return null;
            }
        }

        /// <summary>
        /// Takes no parameters, so any values must already be in cmdText; returns null after a
        /// logged SQLite error.
        /// </summary>
        public static DataTable GetDataTable(string cmdText)
        {
            using (var conn = new SQLiteConnection(conStr))
            {
                try
                {
                    conn.Open();

                    using (var cmd = new SQLiteCommand(conn))
                    {
                    
                        DataTable dt = new DataTable();
                        cmd.CommandText = cmdText;
                        SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                        adapter.Fill(dt);
                        return dt;
                    }
                }
                catch (SQLiteException e)
                {
                    LogManagerExtension.LogErrorWrite(e.Message, "Alarm");
                }
                return null;
            }
        }
    }
}
