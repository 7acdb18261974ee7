/*
 * Serves one HTTP connection on its own Java thread: Run reads the request head, takes the path
 * from the GET line and routes it. A path can go to a task broadcast, to a task list read from a
 * content provider, or to a file. Files come either from MusicInfo.MusicInfoList, where an ID is
 * swapped for its Data path, or from the document root, where paths are checked to stay inside it.
 * Every reply uses the getHeaderBase template with Connection: close, and each route ends by
 * removing the socket from Server's list and closing it.
 */
using Android.Content;
using Android.Util;
using Java.IO;
using Java.Net;
using Java.Util.Regex;
using System;
using System.Text;
using Java.Lang;
using com.renveto.on;
using static Android.Provider.Settings;

using static Java.Lang.Thread;
using static Java.Net.URLDecoder;

namespace Shared.Other
{
    class ServerHandler : Java.Lang.Thread
    {


        private BufferedReader input;
        private PrintWriter output;
        Context context;

        Socket toClient;



        string documentRoot;

        public ServerHandler(string d, Context c, Socket s)
        {
            documentRoot = d;
            context = c;
            toClient = s;
        }

        public override void Run()
        {
            
            string dokument = "";

            try
            {
                input = new BufferedReader(new InputStreamReader(toClient.InputStream));
                string line;
                // Reads header lines up to the blank line that ends the request head; any read or
                // parse failure closes the client without a reply.
                while ((line = input.ReadLine().Trim()) != "")
                {
                    if (line.Substring(0, 3) == "GET")
                    {
                        int indexofLS = line.IndexOf(" HTTP/");
                        // The path is the text between "GET /" and " HTTP/": for "GET
                        // /tasker/Foo%20Bar HTTP/1.1", dokument becomes "tasker/Foo%20Bar" without
                        // its leading slash.
                        dokument = line.Substring(5, indexofLS - 5);

                    }
                }


            }
            catch (System.Exception e)
            {
                closeClient();
                return;
            }


            // Matches requires the whole path to match, and .+ needs at least one character, so a
            // bare "tasker/" falls through to the listing branch.
            Matcher m = Pattern.Compile("tasker/(.+)").Matcher(dokument);



            if (m.Matches())
            {
                try
                {
                    // The task name is URL-decoded, so "Foo%20Bar" becomes "Foo Bar".
                    dokument = Decode(m.Group(1), "UTF-8");

                    sendTasker(dokument);

                }
                catch (UnsupportedEncodingException e)
                {
                    e.PrintStackTrace();
                    showHtml("403.html");
                }
            }
            else if (dokument == "tasker/")
            {
                listTaskerTasks();

            }
            else
            {
                // Every other path goes to showHtml, including the empty one from "GET /
                // HTTP/1.1".
                showHtml(dokument);
            }

        }

        /// <summary>
        /// Broadcasts the task action intent with the decoded name in task_name, then replies 200
        /// with a one-line confirmation.
        /// </summary>
        void sendTasker(string taskName)
        {
            Intent intent = new Intent("net.dinglisch.android.tasker.ACTION_TASK");
            intent.PutExtra("task_name", taskName);
            context.SendBroadcast(intent);
            send("Task " + taskName + " sent to Tasker");
        }


        void listTaskerTasks()
        {
            // Reads the provider's name and project_name columns; each row becomes a link to
            // /tasker/name, which Run routes to sendTasker. A null cursor yields an empty list.
            var cur = context.ContentResolver.Query(Android.Net.Uri.Parse("content://net.dinglisch.android.tasker/tasks"), null, null, null, null);
            string ausgabe = "Found tasks:<ul>";

            if (cur != null)
            {
                Log.Debug("Webserver", "Cursor is not null");


                int nameindex = cur.GetColumnIndex("name");
                int projectnameindex = cur.GetColumnIndex("project_name");

                while (cur.MoveToNext())
                {
                    ausgabe += "<li><a href=\"/tasker/" + cur.GetString(nameindex) + "\">" + cur.GetString(projectnameindex) + ": " + cur.GetString(nameindex) + "</a></li>";

                }
                cur.Close();
            }
            else
            {
                Log.Debug("Webserver", "Cursor is null");
            }
            ausgabe += "</ul>";
            send(ausgabe);
        }

        void send(string text)
        {

            string header = getHeaderBase();
            header = header.Replace("%code%", "200 ok");
            // Content-Length is the UTF-8 byte count of the body, not its character count.
            header = header.Replace("%length%", Encoding.UTF8.GetByteCount(text) + "");


            try
            {
                output = new PrintWriter(toClient.OutputStream, true);

                output.Print(header);
                output.Print(text);
                output.Flush();

                // The socket is removed from Server's list before it is closed.
                Server.remove(toClient);
                toClient.Close();
            }
            catch (System.Exception e)
            {
                closeClient();
            }
        }



        /// <summary>
        /// Maps the requested name to a file path, then streams the file with a status header. A
        /// MusicInfo ID match uses its Data path directly and skips the root check. Otherwise an
        /// empty name maps to index.html, a name containing ".." maps to 403.html, and
        /// resolveInDocumentRoot prefixes the root or falls back to the root 403 page.
        /// </summary>
        void showHtml(string dokument)
        {
            bool isMusicFile = false;
            for(int i = 0; i < MusicInfo.MusicInfoList.Count; i++)
            {
                MusicInfo musicInfo =  MusicInfo.MusicInfoList[i];

                if(musicInfo.ID == dokument)
                {
                    dokument = musicInfo.Data;
                    isMusicFile = true;
                    break;
                }
            }

            if (dokument == "")
            {
                dokument = "index.html";
            }
            // Example: "a/../x" becomes "403.html", which resolves to the root 403 page, the one
            // path later sent with status 403.
            if (dokument.IndexOf("..") != -1)
            {

                dokument = "403.html";
            }

            if (!isMusicFile)
            {
                dokument = resolveInDocumentRoot(dokument);
            }

            Log.Debug("Webserver", "Got " + dokument);

            dokument = dokument.Replace("/+", "/");
            // A path ending in "/" names a folder, so the root 404 page is served instead.
            if (dokument.Substring(dokument.Length - 1) == "/")
            {

                dokument = documentRoot + "404.html";
            }

            string header = this.getHeaderBase();
            header = header.Replace("%code%", "403 Forbidden");



            try
            {
                File f = new File(dokument);
                // A missing file switches to a 404 header and the bare name 404.html.
                if (!f.Exists())
                {

                    header = this.getHeaderBase();
                    header = header.Replace("%code%", "404 File not found");
                    dokument = "404.html";
                }


            }
            catch (System.Exception e)
            {

            }

            // From here the status is 403 only for the root 403 page; every other path gets 200
            // OK.
            if (dokument != documentRoot + "403.html")
            {
                header = this.getHeaderBase().Replace("%code%", "200 OK");
            }

            Log.Debug("Webserver", "Serving " + dokument);
            try
            {
                File f = new File(dokument);
                if (f.Exists())
                {
                    BufferedInputStream dateiInput = new BufferedInputStream(new System.IO.FileStream(dokument, System.IO.FileMode.Open, System.IO.FileAccess.Read));

                    BufferedOutputStream stream = new BufferedOutputStream(toClient.OutputStream);

                    // The whole file is buffered in 4096-byte chunks so that Content-Length is
                    // known before the header is written.
                    ByteArrayOutputStream bos = new ByteArrayOutputStream();
                    byte[] buf = new byte[4096];
                    int len;
                    while ((len = dateiInput.Read(buf)) != -1)
                    {
                        bos.Write(buf, 0, len);
                    }
                    dateiInput.Close();

                    bos.Flush();

                    header = header.Replace("%length%", bos.Size() + "");

                    // The header text goes out as UTF-8 bytes, followed by the raw file bytes.
                    stream.Write(System.Text.Encoding.UTF8.GetBytes(header));
                    stream.Write(bos.ToByteArray());
                    stream.Flush();


                }
                else
                {

                    header = this.getHeaderBase();
                    header = header.Replace("%code%", "404 File not found");
                    // The length is 20, the character count of the fixed ASCII message, which
                    // equals its byte count.
                    header = header.Replace("%length%", "404 - File not Found".Length + "");

                    output = new PrintWriter(toClient.OutputStream, true);

                    output.Print(header);
                    output.Print("404 - File not Found");
                    output.Flush();

                }
                Server.remove(toClient);
                toClient.Close();
            }
            catch (System.Exception e)
            {
                closeClient();
            }
        }

        // Takes the client off the server's list and closes its socket after a failed read or send.
        void closeClient()
        {
            Server.remove(toClient);
            // Close failures are ignored because the client is already off the server's list.
            try
            {
                toClient.Close();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Joins name onto the root and accepts the result only if its canonical path is the root
        /// itself or begins with the root plus a separator. The separator keeps a sibling such as
        /// /sdcard/WebServerX from counting as inside /sdcard/WebServer. An escape or an exception
        /// returns the root 403 page.
        /// </summary>
        private string resolveInDocumentRoot(string name)
        {
            string path = documentRoot + name;
            try
            {
                // An empty root is compared as the current directory.
                string root = new File(string.IsNullOrEmpty(documentRoot) ? "." : documentRoot).CanonicalPath;
                string target = new File(path).CanonicalPath;
                string rootPrefix = root.EndsWith(File.Separator) ? root : root + File.Separator;
                if (target == root || target.StartsWith(rootPrefix))
                {
                    return path;
                }
            }
            catch (System.Exception)
            {
            }
            return documentRoot + "403.html";
        }

        string getHeaderBase()
        {
            // %code% and %length% are placeholders that callers fill in; lines end in \n, and the
            // blank line closes the header.
            return "HTTP/1.1 %code%\nServer: AndroidWebserver/1.0\nContent-Length: %length%\nConnection: close\nContent-Type: text/html; charset=iso-8859-1\n\n";
        }


    }
}
