/*
 * Accepts TCP connections on its own thread until stopped. Each accepted socket joins a list
 * shared by all servers and guarded by a lock, then goes to a new ServerHandler thread with the
 * document root and context. Port is read once, when the constructor opens the listener.
 * stopServer clears the flag and closes the listener, so the blocked Accept fails and the loop
 * ends.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Java.Net;
using Shared.Other;

namespace com.renveto.on
{
    public class Server : Java.Lang.Thread
    {
        // The port that the next server listens on.
        public static int Port { get; set; } = 8080;

        static readonly List<Socket> clients = new List<Socket>();

        readonly string documentRoot;
        readonly Context context;
        readonly ServerSocket listener;
        volatile bool isRunning = true;

        public Server(string documentRoot, Context context)
        {
            this.documentRoot = documentRoot;
            this.context = context;
            listener = new ServerSocket(Port);
        }

        public override void Run()
        {
            while (isRunning)
            {
                try
                {
                    Socket client = listener.Accept();
                    lock (clients)
                    {
                        clients.Add(client);
                    }
                    new ServerHandler(documentRoot, context, client).Start();
                }
                catch (System.Exception e)
                {
                    // Errors, including the one from the closed listener, are only logged; the
                    // loop then rechecks isRunning.
                    Log.Verbose("Webserver", e.Message);
                }
            }
        }

        public void stopServer()
        {
            isRunning = false;
            listener.Close();
        }

        public static void remove(Socket s)
        {
            lock (clients)
            {
                clients.Remove(s);
            }
        }
    }
}
