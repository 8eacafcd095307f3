// Does the desktop client's part: Example HOST PORT PROGRAM USER PASSWORD.
using System;
using KNmPrrepBD;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Set_Appserver takes the host and port as the first two arguments, both passed as
            // strings.
            KNmPrrep server = new KNmPrrep();
            server.Set_Appserver(args[0], args[1]);

            object data;
            string error;
            // Program, user and password go in one array, in that order. The code below treats 0
            // as success; on any other result only the result and the error text are printed.
            int result = server.ProgramLogin(new object[] { args[2], args[3], args[4] }, out data, out error);
            Console.WriteLine("ProgramLogin: " + result + " " + error);
            if (result == 0)
            {
                Print("Login data", data);
                string providers = (string)server.AS_GetProviderNames();
                Console.WriteLine("Providers: " + providers);
                // Takes the first name in the comma-separated list. An empty list gives "" here.
                string first = providers.Split(',')[0];

                int records;
                // The test code passes DBNull.Value for Params when a query binds no values. owner
                // is passed as OwnerData.
                object parameters = DBNull.Value;
                object owner = null;
                Print("Records of " + first, server.AS_GetRecords(first, -1, out records, 0, null, ref parameters, ref owner));
                Console.WriteLine("Server date: " + server.BuscarFechaServidor());
            }
            // Dispose is not reached if any call above throws.
            server.Dispose();
        }

        /// <summary>
        /// value must be an object[]. Each item that is itself an array prints as one line, with
        /// its cells joined by " | " and any nested array shown by its length. For example, {1,
        /// "Chair", {a, b, c}} prints "  1 | Chair | [3 items]".
        /// </summary>
        private static void Print(string title, object value)
        {
            Console.WriteLine(title + ":");
            foreach (object item in (object[])value)
            {
                object[] row = item as object[];
                Console.WriteLine("  " + (row == null ? item : string.Join(" | ", Array.ConvertAll(row, cell => cell is object[] ? "[" + ((object[])cell).Length + " items]" : cell))));
            }
        }
    }
}
