// Stand-in for the application server that KNmPrrep's channel talks to: every operation of
// IDataService is answered from an in-memory SQLite database made from seed.sql.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using KNmPrrepBD.ServiceReference;
using Mono.Data.Sqlite;
using ValreviaDiscovery;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class DataService : IDataService
    {
        private static readonly object gate = new object();
        private static SqliteConnection db;
        private string user;
        private string company;

        /// <summary>
        /// Opens a host for this service on net.tcp://localhost:port/.
        /// </summary>
        public static ServiceHost Host(int port)
        {
            ServiceHost host = new ServiceHost(typeof(DataService));
            KnownTypesBehavior.Apply(host.AddServiceEndpoint(typeof(IDataService), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + port + "/"));
            host.Open();
            return host;
        }

        private static T Database<T>(Func<SqliteConnection, T> work)
        {
            lock (gate)
            {
                if (db == null)
                {
                    db = new SqliteConnection("Data Source=:memory:");
                    db.Open();
                    using (StreamReader seed = new StreamReader(typeof(DataService).Assembly.GetManifestResourceStream("seed.sql")))
                    using (SqliteCommand command = new SqliteCommand(seed.ReadToEnd(), db))
                    {
                        command.ExecuteNonQuery();
                    }
                }
                try
                {
                    return work(db);
                }
                catch (SqliteException ex)
                {
                    throw new FaultException(ex.Message);
                }
            }
        }

        /// <summary>
        /// A command whose ? marks take the values in order.
        /// </summary>
        private static SqliteCommand Command(SqliteConnection connection, string sql, object[] values)
        {
            SqliteCommand command = new SqliteCommand(sql, connection);
            if (values != null)
            {
                foreach (object value in values)
                {
                    command.Parameters.Add(new SqliteParameter { Value = value ?? DBNull.Value });
                }
            }
            return command;
        }

        private static object[] Rows(string sql, object[] values, int count = -1)
        {
            if (sql.Trim() == "")
            {
                // An empty statement reads no rows.
                return new object[0];
            }
            return Database(connection =>
            {
                List<object> rows = new List<object>();
                using (SqliteCommand command = Command(connection, sql, values))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while ((count < 0 || rows.Count < count) && reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        for (int i = 0; i < row.Length; i++)
                        {
                            row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                        }
                        rows.Add(row);
                    }
                }
                return rows.ToArray();
            });
        }

        private static int Run(string sql, object[] values)
        {
            return Database(connection =>
            {
                using (SqliteCommand command = Command(connection, sql, values))
                {
                    return command.ExecuteNonQuery();
                }
            });
        }

        private static string Table(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private static object[] Columns(string table)
        {
            return Database(connection =>
            {
                using (SqliteCommand command = Command(connection, "SELECT * FROM " + Table(table) + " LIMIT 0", null))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    return Enumerable.Range(0, reader.FieldCount).Select(i => (object)reader.GetName(i)).ToArray();
                }
            });
        }

        /// <summary>
        /// The rows of table whose first column equals key.
        /// </summary>
        private static object[] ByKey(string table, object key)
        {
            return Rows("SELECT * FROM " + Table(table) + " WHERE " + Table((string)Columns(table)[0]) + " = ?", new[] { key });
        }

        private static string Marks(int count)
        {
            return string.Join(", ", Enumerable.Repeat("?", count));
        }

        private void Check()
        {
            if (user == null)
            {
                throw new FaultException("The session is not logged in.");
            }
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Check();
            List<object> failed = new List<object>();
            foreach (object[] row in (object[])Delta)
            {
                try
                {
                    Run("INSERT OR REPLACE INTO " + Table(ProviderName) + " VALUES (" + Marks(row.Length) + ")", row);
                }
                catch (FaultException)
                {
                    failed.Add(row);
                }
            }
            ErrorCount = failed.Count;
            return failed.Count == 0 ? null : failed.ToArray();
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Check();
            // A lone "" (KNmPrrep's stand-in for no params) binds nothing.
            object[] values = Params.Length == 1 && "".Equals(Params[0]) ? null : Params;
            object[] rows = Rows(CommandText == "" ? "SELECT * FROM " + Table(ProviderName) : CommandText, values, Count);
            RecsOut = rows.Length;
            return rows;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Check();
            return ByKey(ProviderName, Data[0]);
        }

        public object AS_GetProviderNames()
        {
            Check();
            return string.Join(",", Rows("SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY name", null).Select(row => ((object[])row)[0]));
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Check();
            return Columns(ProviderName);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Check();
            return ByKey(ProviderName, ((object[])Row)[0]).FirstOrDefault();
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Check();
            Run(CommandText, Params as object[] ?? new[] { Params });
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            object[] found = Rows("SELECT * FROM users WHERE code = ? AND password = ?", new[] { pDataIN[1], pDataIN[2] });
            pDataOUT = null;
            pStError = "";
            if (found.Length == 0)
            {
                pStError = "Wrong user or password.";
                return 1;
            }
            user = (string)pDataIN[1];
            pDataOUT = new object[] { found[0], db.Database, Rows("SELECT * FROM programs", null) };
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Check();
            pDataOUT = (object[])Rows((string)pDataIN[0], pDataIN.Skip(1).ToArray()).FirstOrDefault();
            return pDataOUT == null ? 1 : 0;
        }

        public DateTime BuscarFechaServidor()
        {
            Check();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Check();
            Run("INSERT INTO exits VALUES (?, ?, ?, ?)", new object[] { user, company, pStCodProg, DateTime.Now.ToString("s") });
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Check();
            pDataOUT = pArrPrograma.Select(code =>
            {
                object[] found = Rows("SELECT path FROM programs WHERE code = ?", new[] { code });
                if (found.Length == 0)
                {
                    throw new FaultException("Unknown program " + code + ".");
                }
                return (object)(((object[])found[0])[0] + " " + pStParams);
            }).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Check();
            return Run("INSERT INTO rmt VALUES (?, " + Marks(pDataIN.Length) + ")", new object[] { user }.Concat(pDataIN).ToArray());
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Check();
            if (Rows("SELECT code FROM companies WHERE code = ?", new[] { pDataIN[0] }).Length == 0)
            {
                throw new FaultException("Unknown company " + pDataIN[0] + ".");
            }
            company = (string)pDataIN[0];
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Check();
            return Answer(() => Rows((string)pDataIN[0], pDataIN.Skip(1).ToArray()), out pDataOUT, out pStError);
        }

        public int Procesar(object[] pDataIn, out object[] PDataOut, out string pStError)
        {
            Check();
            return Answer(() => new object[] { Run((string)pDataIn[0], pDataIn.Skip(1).ToArray()) }, out PDataOut, out pStError);
        }

        /// <summary>
        /// 0 with the work's data, or 1 with the database's text.
        /// </summary>
        private static int Answer(Func<object[]> work, out object[] data, out string error)
        {
            error = "";
            data = null;
            try
            {
                data = work();
                return 0;
            }
            catch (FaultException ex)
            {
                error = ex.Message;
                return 1;
            }
        }
    }
}
