using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using AppServer;
using KNmPrrepBD;
using Xunit;

namespace Tests
{
    public class Server : IDisposable
    {
        public readonly int Port = FreePort();
        public ServiceHost Host;

        public Server()
        {
            Host = DataService.Host(Port);
        }

        /// <summary>
        /// Binding to port 0 lets the system pick a free loopback port. The listener is stopped at
        /// once so the host can bind that port.
        /// </summary>
        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // Abort tears the host down without waiting for open sessions to close.
            Host.Abort();
        }
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so clients and owner start fresh, while the
    /// Server fixture lives for the whole class.
    /// </summary>
    public class KNmPrrepTests : IClassFixture<Server>, IDisposable
    {
        private readonly Server server;
        private readonly List<KNmPrrep> clients = new List<KNmPrrep>();
        /// <summary>
        /// Passed by ref as OwnerData in the AS_* calls; no test reads it back.
        /// </summary>
        private object owner;

        public KNmPrrepTests(Server server)
        {
            this.server = server;
        }

        /// <summary>
        /// Disposes every client the test made, including those from LoggedIn, so their channels
        /// close after each test.
        /// </summary>
        public void Dispose()
        {
            clients.ForEach(client => client.Dispose());
        }

        /// <summary>
        /// Logs in with program VENTAS, user ADMIN and password secret, and fails the test at once
        /// unless the result is 0.
        /// </summary>
        private KNmPrrep LoggedIn(int port)
        {
            KNmPrrep client = new KNmPrrep();
            clients.Add(client);
            client.Set_Appserver("localhost", port.ToString());
            object data;
            string error;
            Assert.Equal(0, client.ProgramLogin(new object[] { "VENTAS", "ADMIN", "secret" }, out data, out error));
            return client;
        }

        /// <summary>
        /// Every call uses the articles provider with Count -1. The test expects RecsOut to equal
        /// the number of rows returned. It also expects Params to come back as "", whatever went
        /// in: DBNull.Value, a single value or an array.
        /// </summary>
        private object[] Records(KNmPrrep client, string sql, object parameters)
        {
            int records;
            object[] rows = (object[])client.AS_GetRecords("articles", -1, out records, 0, sql, ref parameters, ref owner);
            Assert.Equal(rows.Length, records);
            Assert.Equal("", parameters);
            return rows;
        }

        [Fact]
        public void LoginGivesTheUsersDataOrTheErrorText()
        {
            KNmPrrep client = new KNmPrrep();
            clients.Add(client);
            client.Set_Appserver("localhost", server.Port.ToString());
            object data;
            string error;
            // A wrong password is expected to give 1 and the error text, and no exception.
            Assert.Equal(1, client.ProgramLogin(new object[] { "VENTAS", "ADMIN", "wrong" }, out data, out error));
            Assert.Equal("Wrong user or password.", error);
            Assert.Equal(0, client.ProgramLogin(new object[] { "VENTAS", "ADMIN", "secret" }, out data, out error));
            // data[0] is the user's row, whose third cell holds the name. data[2] holds the rows
            // of the programs table, of which two are expected.
            Assert.Equal("Administrator", ((object[])((object[])data)[0])[2]);
            Assert.Equal(2, ((object[])((object[])data)[2]).Length);
        }

        [Fact]
        public void ProviderNamesListTheTables()
        {
            Assert.Contains("articles", ((string)LoggedIn(server.Port).AS_GetProviderNames()).Split(','));
        }

        [Fact]
        public void GetRecordsReadsTheProviderOrBindsOneValue()
        {
            KNmPrrep client = LoggedIn(server.Port);
            // SQLite hands integers back as long, so the key is 1L. A null command with
            // DBNull.Value as Params reads the whole provider.
            Assert.Equal(new object[] { 1L, "Chair", 45.5 }, Records(client, null, DBNull.Value)[0]);
            // A single non-array value, here 2, is bound to the lone ? mark.
            Assert.Equal(new object[] { new object[] { "Table" } }, Records(client, "SELECT name FROM articles WHERE code = ?", 2));
        }

        [Fact]
        public void ApplyUpdatesWritesTheRows()
        {
            KNmPrrep client = LoggedIn(server.Port);
            int errors;
            // With no failed rows, the test expects DBNull.Value rather than null, and ErrorCount
            // 0. Code 10 is then read back to confirm the write.
            Assert.Equal(DBNull.Value, client.AS_ApplyUpdates("articles", new object[] { new object[] { 10, "Desk", 200.0 } }, -1, out errors, ref owner));
            Assert.Equal(0, errors);
            Assert.Equal(new object[] { new object[] { "Desk" } }, Records(client, "SELECT name FROM articles WHERE code = ?", new object[] { 10 }));
        }

        [Fact]
        public void DataRequestFindsTheRowsByKey()
        {
            KNmPrrep client = LoggedIn(server.Port);
            Assert.Equal(new object[] { new object[] { 3L, "Lamp", 19.9 } }, client.AS_DataRequest("articles", new object[] { 3 }));
            // DBNull.Value as Data is expected to match nothing and give an empty array rather
            // than an error.
            Assert.Empty((object[])client.AS_DataRequest("articles", DBNull.Value));
        }

        [Fact]
        public void GetParamsNamesTheColumns()
        {
            Assert.Equal(new object[] { "code", "name", "price" }, LoggedIn(server.Port).AS_GetParams("articles", ref owner));
        }

        [Fact]
        public void RowRequestGivesTheStoredRow()
        {
            // The row passed only needs its key in the first cell.
            Assert.Equal(new object[] { 2L, "Table", 120.0 }, LoggedIn(server.Port).AS_RowRequest("articles", new object[] { 2 }, 0, ref owner));
        }

        [Fact]
        public void ExecuteRunsTheCommand()
        {
            KNmPrrep client = LoggedIn(server.Port);
            object parameters = new object[] { 11, "Shelf" };
            // The two values bind to the two ? marks in order, and price is left without a value.
            client.AS_Execute("articles", "INSERT INTO articles (code, name) VALUES (?, ?)", ref parameters, ref owner);
            Assert.Equal(new object[] { new object[] { "Shelf" } }, Records(client, "SELECT name FROM articles WHERE code = 11", DBNull.Value));
        }

        [Fact]
        public void GenericGivesTheFirstRow()
        {
            KNmPrrep client = LoggedIn(server.Port);
            object data;
            Assert.Equal(0, client.Generic(new object[] { "SELECT name FROM companies WHERE code = ?", "02" }, out data));
            Assert.Equal(new object[] { "Branch" }, data);
            // DBNull.Value as input is expected to give 1, meaning no row.
            Assert.Equal(1, client.Generic(DBNull.Value, out data));
        }

        [Fact]
        public void ServerDateIsNow()
        {
            // The host runs in the same process, so its clock is the test's; a minute either side
            // allows for slow runs.
            Assert.InRange(LoggedIn(server.Port).BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ExitIsRecordedForTheChosenCompany()
        {
            KNmPrrep client = LoggedIn(server.Port);
            // AsignaEmpresa picks the company that the session's exit record is written with, so
            // it has to come before ActualizarSalidas.
            client.AsignaEmpresa(new object[] { "02" });
            client.ActualizarSalidas("STOCK");
            object data;
            string error;
            Assert.Equal(0, client.EjecutarSQL(new object[] { "SELECT user, company FROM exits WHERE program = ?", "STOCK" }, out data, out error));
            Assert.Equal(new object[] { new object[] { "ADMIN", "02" } }, data);
            // A fault from the server is expected to reach the caller as a COMException that
            // carries the server's text.
            Assert.Contains("Unknown company 99", Assert.Throws<COMException>(() => client.AsignaEmpresa(new object[] { "99" })).Message);
        }

        [Fact]
        public void ProgramPathsAreFollowedByTheParams()
        {
            object data;
            LoggedIn(server.Port).BuscarPathProgramaArreglo(new object[] { "VENTAS", "STOCK" }, "/x", "A", "ADMIN", out data);
            // Each code maps, in order, to its stored path followed by a space and the params
            // string.
            Assert.Equal(new object[] { @"C:\Programs\Ventas.exe /x", @"C:\Programs\Stock.exe /x" }, data);
        }

        [Fact]
        public void GenerarRMTWritesTheRecord()
        {
            KNmPrrep client = LoggedIn(server.Port);
            // The result expected is the count of rows written, here 1.
            Assert.Equal(1, client.GenerarRMT(new object[] { "VENTAS", "PRINT", "invoice 7" }));
            object data;
            string error;
            client.EjecutarSQL(new object[] { "SELECT user FROM rmt WHERE detail = ?", "invoice 7" }, out data, out error);
            Assert.Equal(new object[] { new object[] { "ADMIN" } }, data);
        }

        [Fact]
        public void EjecutarSQLAndProcesarReportDatabaseErrors()
        {
            KNmPrrep client = LoggedIn(server.Port);
            object data;
            string error;
            Assert.Equal(1, client.EjecutarSQL(new object[] { "SELECT * FROM nowhere" }, out data, out error));
            Assert.Contains("nowhere", error);
            // Procesar's data holds the count of rows affected: both seeded programs differ from
            // NONE, so the data is {2}.
            Assert.Equal(0, client.Procesar(new object[] { "UPDATE programs SET name = name WHERE code <> ?", "NONE" }, out data, out error));
            Assert.Equal(new object[] { 2 }, data);
            Assert.Equal(1, client.Procesar(new object[] { "UPDATE nowhere SET a = 1" }, out data, out error));
            Assert.Contains("nowhere", error);
        }

        [Fact]
        public void ErrorsComeBackAsCOMException()
        {
            Assert.Contains("nowhere", Assert.Throws<COMException>(() => Records(LoggedIn(server.Port), "SELECT * FROM nowhere", DBNull.Value)).Message);
            // A client that was never given Set_Appserver is also expected to throw a
            // COMException.
            Assert.Throws<COMException>(() => new KNmPrrep().AS_GetProviderNames());
        }

        [Fact]
        public void DisposeClosesTheChannel()
        {
            KNmPrrep client = LoggedIn(server.Port);
            client.Dispose();
            // After Dispose, any call is expected to throw.
            Assert.Throws<COMException>(() => client.BuscarFechaServidor());
        }

        [Fact]
        public void DroppedChannelLogsInAgainOrReportsTheError()
        {
            Server dropped = new Server();
            KNmPrrep retried = LoggedIn(dropped.Port);
            KNmPrrep other = LoggedIn(dropped.Port);
            KNmPrrep timedOut = LoggedIn(dropped.Port);
            // Closing and reopening the host on the same port ends all three sessions; none of
            // them is logged in on the new host.
            dropped.Host.Close();
            dropped.Host = DataService.Host(dropped.Port);

            // retried is expected to get the rows anyway.
            Assert.Equal("Chair", ((object[])Records(retried, null, DBNull.Value)[0])[1]);
            object data;
            string error;
            // other is expected to get 1 and a non-empty error text from a new login.
            Assert.Equal(1, other.ProgramLogin(new object[] { "VENTAS", "ADMIN", "secret" }, out data, out error));
            Assert.NotEmpty(error);
            // timedOut is expected to throw a COMException whose message contains this text.
            Assert.Contains("El tiempo de inactividad", Assert.Throws<COMException>(() => timedOut.AS_GetProviderNames()).Message);
            // Aborts the reopened host, which the shared fixture does not know about.
            dropped.Dispose();
        }
    }
}
