/*
 * Tests the app's web server over loopback with App.Get. It checks the index page from the
 * WebServer folder in external storage, music files found by MusicInfo ID, answers for a missing
 * file and for a path with dots, and the Tasker pages. Those pages list tasks read from a content
 * provider and run a task by sending a broadcast.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Android.Content;
using Android.Database;
using com.renveto.on;
using Xunit;

namespace Shared.Tests
{
    public class ServerTests
    {
        const string TaskerAction = "net.dinglisch.android.tasker.ACTION_TASK";

        [Fact]
        public void ServesTheIndexPageAndMusicByID()
        {
            App.Launch();
            // Launching is expected to place index.html in the WebServer folder under the test's
            // external storage; the page at / must match it exactly.
            string index = File.ReadAllText(Path.Combine(System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE"), "WebServer", "index.html"));
            string music = Path.GetTempFileName();
            // Any bytes will do here: the body for the music's ID must equal them byte for byte.
            byte[] sound = { 0x49, 0x44, 0x33, 0x00, 0xFF, 0xFB };
            File.WriteAllBytes(music, sound);
            // The ID "17" is linked to the temporary file, so the path "/17" is expected to serve
            // that file's bytes.
            MusicInfo.MusicInfoList.Add(new MusicInfo { ID = "17", Data = music });

            var (status, body) = App.Get("/");
            Assert.Equal("HTTP/1.1 200 OK", status);
            Assert.Contains("Android Webserver", index);
            Assert.Equal(index, Encoding.UTF8.GetString(body));
            Assert.Equal(sound, App.Get("/17").Body);
            // The server has closed the file: it can be opened exclusively.
            new FileStream(music, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }

        [Fact]
        public void AnswersAMissingFileWith404AndAPathWithDotsWith403()
        {
            App.Launch();

            Assert.StartsWith("HTTP/1.1 404", App.Get("/nothere.html").Status);
            // App.Get sends the path unchanged, so the server sees "/.." itself and is expected to
            // refuse it with its own 403 page.
            var (status, body) = App.Get("/../secret.html");
            Assert.Equal("HTTP/1.1 403 Forbidden", status);
            Assert.Contains("403 - Forbidden", Encoding.UTF8.GetString(body));
        }

        /// <summary>
        /// Stands in for Tasker and records the task_name extra of each broadcast it receives.
        /// </summary>
        class Tasker : BroadcastReceiver
        {
            public readonly List<string> Tasks = new List<string>();

            public override void OnReceive(Context context, Intent intent) { Tasks.Add(intent.GetStringExtra("task_name")); }
        }

        [Fact]
        public void ListsTaskerTasksAndRunsOne()
        {
            App.Launch();
            // The provider for this authority returns the same two rows, a task name and its
            // project, whatever the URI.
            ContentResolver.AddProvider("net.dinglisch.android.tasker", uri =>
            {
                var tasks = new MatrixCursor(new[] { "name", "project_name" });
                tasks.AddRow(new object[] { "Say Hello", "Home" });
                tasks.AddRow(new object[] { "Mute", "Work" });
                return tasks;
            });
            var tasker = new Tasker();
            App.Context.RegisterReceiver(tasker, new IntentFilter(TaskerAction));

            string list = App.Text("/tasker/");
            // Each task is expected as a link to its raw name under /tasker/, labelled "project:
            // name".
            Assert.Contains("<li><a href=\"/tasker/Say Hello\">Home: Say Hello</a></li>", list);
            Assert.Contains("<li><a href=\"/tasker/Mute\">Work: Mute</a></li>", list);

            // The %20 is expected to be decoded to a space, and the task run with exactly one
            // broadcast carrying its name.
            Assert.Contains("Say Hello", App.Text("/tasker/Say%20Hello"));
            Assert.Equal(new[] { "Say Hello" }, tasker.Tasks);
        }
    }
}
