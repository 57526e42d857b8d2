// Replacement for the quota service: starts QuotaService on this machine until Enter is pressed.
using System;
using System.IO;
using System.Threading;

namespace QuotaServer
{
    public static class Program
    {
        /// <summary>
        /// Arguments: [url [prefix [data file]]], by default http://127.0.0.1:5870/, api and the
        /// surveys.json beside the program, as the client's settings expect.
        /// </summary>
        public static void Main(string[] args)
        {
            var url = args.Length > 0 ? args[0] : "http://127.0.0.1:5870/";
            var prefix = args.Length > 1 ? args[1] : "api";
            var dataFile = args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "surveys.json");
            using (var service = new QuotaService(url, prefix, dataFile))
            {
                service.Start();
                Console.WriteLine($"Quota server on {url}{prefix}/, serving {dataFile}");
                if (Console.In.ReadLine() == null)
                    Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
