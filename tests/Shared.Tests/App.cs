using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Android.App;
using Android.Content;
using com.renveto.on;
using Shared;
using Xunit;

// The app's state is static (current activity, running services, music list, server): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Shared.Tests
{
    static class App
    {
        // A fresh external storage and a free port for the app's web server.
        static App()
        {
            System.Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", Path.Combine(Path.GetTempPath(), "shared-tests-" + Guid.NewGuid().ToString("N")));
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Server.Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }

        public static Context Context => Android.App.Application.Context;

        // As the launcher does: start the activity that is marked as the main launcher.
        public static void Launch()
        {
            Type mainLauncher = typeof(BaseActivity).Assembly.GetTypes()
                .Single(type => type.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(activity => activity.MainLauncher));
            Context.StartActivity(new Intent(Context, mainLauncher));
        }

        // Sends the request line as it is and reads the answer up to the server's close.
        public static (string Status, byte[] Body) Get(string path)
        {
            using var client = new TcpClient("127.0.0.1", Server.Port) { ReceiveTimeout = 10000 };
            var stream = client.GetStream();
            stream.Write(Encoding.ASCII.GetBytes("GET " + path + " HTTP/1.1\r\nHost: 127.0.0.1\r\n\r\n"));
            var response = new MemoryStream();
            stream.CopyTo(response);
            byte[] bytes = response.ToArray();
            string text = Encoding.Latin1.GetString(bytes);
            int headerEnd = text.IndexOf("\n\n");
            return (text.Substring(0, text.IndexOf('\n')), bytes[(headerEnd + 2)..]);
        }

        public static string Text(string path) => Encoding.UTF8.GetString(Get(path).Body);
    }

    public class StartTests
    {
        [Fact]
        public void LaunchOpensBaseActivityWithTheWebServerAnswering()
        {
            App.Launch();

            Assert.IsType<BaseActivity>(Application.Activity);
            Assert.Equal("HTTP/1.1 200 OK", App.Get("/").Status);
        }
    }
}
