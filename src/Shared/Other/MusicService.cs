/*
 * Started service that keeps the HTTP server from com.renveto.on running for its whole lifetime.
 * OnCreate seeds a document root under external storage and starts a Server on it, and OnDestroy
 * stops that server. The isRunning flag stops a repeated start from creating a second server.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Java.IO;
using com.renveto.on;

namespace Shared.Other
{
    [Service]
    public class MusicService : Service
    {
        Server server;
        bool isRunning;

        /// <summary>
        /// Returns no binder, so the service can only be started.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override void OnCreate()
        {
            base.OnCreate();

            startServer();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            stopServer();
        }

        /// <summary>
        /// WebServer folder on external storage; the path is rebuilt from the storage directory on
        /// each read.
        /// </summary>
        string documentRoot { get => Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/WebServer/"; }

        /// <summary>
        /// Seeds the root with index, 403 and 404 pages only when the folder itself is missing, so
        /// an existing folder gets no files even if pages are absent. Mkdir creates only the last
        /// folder, and any failure is logged verbosely and ignored.
        /// </summary>
        void initDocumentRoot()
        {

            try
            {
                if (!new File(documentRoot).Exists())
                {
                    new File(documentRoot).Mkdir();

                    BufferedWriter index = new BufferedWriter(new FileWriter(documentRoot + "index.html"));

                    index.Write("<html><head><title>Android Webserver</title>");
                    index.Write("</head>");
                    index.Write("<body>Willkommen auf dem Android Webserver.");
                    index.Write("<br><br>Die HTML-Dateien liegen in " + documentRoot + ", der Sourcecode dieser App auf ");
                    index.Write("<a href=\"https://code-host.example/androidwebserver\">Github</a>");
                    index.Write("</body></html>");
                    index.Flush();
                    index.Close();
                    BufferedWriter e403 = new BufferedWriter(new FileWriter(documentRoot + "403.html"));
                    e403.Write("<html><head><title>Error 403</title>");
                    e403.Write("</head>");
                    e403.Write("<body>403 - Forbidden</body></html>");
                    e403.Flush();
                    e403.Close();
                    BufferedWriter e404 = new BufferedWriter(new FileWriter(documentRoot + "404.html"));
                    e404.Write("<html><head><title>Error 404</title>");
                    e404.Write("</head>");
                    e404.Write("<body>404 - File not found</body></html>");
                    e404.Flush();
                    e404.Close();


                }
            }
            catch (System.Exception e)
            {
                Log.Verbose("ERROR", e.Message);
            }
        }


        void startServer()
        {

            try
            {
                if (isRunning)
                {
                    return;
                }
                // isRunning is set before the document root and server are created, and the catch
                // clears it, so a later call can retry a failed start.
                isRunning = true;
                initDocumentRoot();

                // The server receives the application context rather than the service itself.
                server = new Server(documentRoot, this.ApplicationContext);
                server.Start();

            }
            catch (System.Exception e)
            {
                Log.Verbose("ERROR", e.Message);
                isRunning = false;
            }
        }



        void stopServer()
        {
            try
            {
                // Stops and interrupts the server, then clears isRunning; all exceptions are
                // swallowed, so OnDestroy completes.
                if (server != null)
                {
                    server.stopServer();
                    server.Interrupt();
                    isRunning = false;

                }
            }
            catch { }
        }


    }
}
