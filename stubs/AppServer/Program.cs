// Stand-in for the Kactus application server: `AppServer.exe <port>` serves
// IAppServerService on net.tcp://localhost:<port>/ until it is stopped.
namespace AppServer
{
    using System;
    using System.Threading;

    public static class Program
    {
        public static void Main(string[] args)
        {
            AppServerHost.Start(int.Parse(args[0]));
            Console.WriteLine("AppServer: net.tcp://localhost:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
