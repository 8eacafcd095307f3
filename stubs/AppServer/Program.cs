// Stand-in for the application server: serves DataService on net.tcp://localhost:PORT/ (PORT is
// the first argument) until Enter is pressed or the process is killed.
using System;
using System.ServiceModel;
using System.Threading;

namespace AppServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            ServiceHost host = DataService.Host(int.Parse(args[0]));
            Console.WriteLine("Stand-in application server listening on net.tcp://localhost:" + args[0] + "/; Enter stops it.");
            if (Console.ReadLine() == null)
            {
                // No console input (started in the background): run until killed.
                Thread.Sleep(Timeout.Infinite);
            }
            host.Close();
        }
    }
}
