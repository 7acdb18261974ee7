// Stand-in for the Java classes that Xamarin binds (Java.Lang, Java.IO, Java.Net, Java.Util.Regex, Java.Text),
// for Java.Interop and for Android.Runtime. There is no JVM here: the work is done by .NET, and a call that must
// reach Java throws NotSupportedException.
using System;
using System.Net;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    public interface IJavaObject { IntPtr Handle { get; } }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { }
        public RegisterAttribute(string name, string signature, string connector) { }
        public bool DoNotGenerateAcw { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            // A plain managed cast here, which throws InvalidCastException when the object's class
            // lacks the interface; Xamarin checks the Java object's type and can return a new
            // wrapper.
            return (TResult)instance;
        }
    }
}

namespace Java.Interop
{
    public interface IJavaPeerable { }

    public unsafe struct JniArgumentValue { }

    public struct JniObjectReference
    {
        public IntPtr Handle { get; }
    }

    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(this);
        }

        public string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }

        public sealed class JniInstanceMethods
        {
            readonly JniPeerMembers members;

            internal JniInstanceMethods(JniPeerMembers members) { this.members = members; }

            public unsafe JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                throw new NotSupportedException($"{members.JniPeerTypeName}.{encodedMember} is Java code: there is no JVM on this machine");
            }
        }
    }
}

namespace Java.Lang
{
    public class Object : IJavaObject, IJavaPeerable
    {
        public Object() { }

        /// <summary>
        /// The handle is only stored and transfer is ignored in this stub; Xamarin takes or
        /// releases the JNI reference as transfer says.
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }

        public IntPtr Handle { get; }

        public virtual JniPeerMembers JniPeerMembers => null;

        protected virtual Type ThresholdType => GetType();

        // Only the null reference can be had without a JVM.
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return null;
        }
    }

    public class Thread : Object
    {
        public virtual void Run() { }

        /// <summary>
        /// Run goes on a background .NET thread, which does not keep the process alive; a Java
        /// thread is non-daemon by default and does keep it alive.
        /// </summary>
        public void Start() { new System.Threading.Thread(Run) { IsBackground = true }.Start(); }

        // In Java this sets a flag that nothing here reads; it does not break a blocking socket call.
        public void Interrupt() { }
    }
}

namespace Java.Text
{
    public class Format : Java.Lang.Object { }
}

namespace Java.IO
{
    public class UnsupportedEncodingException : System.Exception
    {
        public UnsupportedEncodingException(string message) : base(message) { }

        public void PrintStackTrace() { Console.Error.WriteLine(this); }
    }

    public class File : Java.Lang.Object
    {
        public static readonly string Separator = "/";

        readonly string path;

        public File(string path) { this.path = path; }

        public string AbsolutePath => System.IO.Path.TrimEndingDirectorySeparator(System.IO.Path.GetFullPath(path));

        public string CanonicalPath => AbsolutePath;

        public bool Exists() { return System.IO.File.Exists(path) || System.IO.Directory.Exists(path); }

        // One level only: the parent must exist.
        public bool Mkdir()
        {
            if (Exists() || !System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(AbsolutePath)))
            {
                return false;
            }
            System.IO.Directory.CreateDirectory(path);
            return true;
        }
    }

    public abstract class Writer : Java.Lang.Object
    {
        protected internal System.IO.TextWriter writer;

        public void Write(string s) { writer.Write(s); }
        public void Flush() { writer.Flush(); }
        public void Close() { writer.Dispose(); }
    }

    public class FileWriter : Writer
    {
        public FileWriter(string fileName) { writer = new System.IO.StreamWriter(fileName, false, new UTF8Encoding(false)); }
    }

    public class BufferedWriter : Writer
    {
        public BufferedWriter(Writer output) { writer = output.writer; }
    }

    public class PrintWriter : Writer
    {
        public PrintWriter(System.IO.Stream output, bool autoFlush)
        {
            writer = new System.IO.StreamWriter(output, new UTF8Encoding(false)) { AutoFlush = autoFlush };
        }

        public void Print(string s) { Write(s); }
    }

    public class InputStreamReader : Java.Lang.Object
    {
        internal readonly System.IO.TextReader reader;

        public InputStreamReader(System.IO.Stream input) { reader = new System.IO.StreamReader(input, Encoding.UTF8); }
    }

    public class BufferedReader : Java.Lang.Object
    {
        readonly System.IO.TextReader reader;

        public BufferedReader(InputStreamReader input) { reader = input.reader; }

        public string ReadLine() { return reader.ReadLine(); }
    }

    public class BufferedInputStream : Java.Lang.Object
    {
        readonly System.IO.Stream input;

        public BufferedInputStream(System.IO.Stream input) { this.input = input; }

        // -1 at the end of the stream, as in Java.
        public int Read(byte[] buffer)
        {
            int n = input.Read(buffer, 0, buffer.Length);
            // A zero-length buffer also gives -1 here, where Java returns 0.
            return n == 0 ? -1 : n;
        }

        public void Close() { input.Dispose(); }
    }

    public class BufferedOutputStream : Java.Lang.Object
    {
        readonly System.IO.Stream output;

        public BufferedOutputStream(System.IO.Stream output) { this.output = output; }

        public void Write(byte[] buffer) { output.Write(buffer, 0, buffer.Length); }
        public void Flush() { output.Flush(); }
    }

    public class ByteArrayOutputStream : Java.Lang.Object
    {
        readonly System.IO.MemoryStream bytes = new System.IO.MemoryStream();

        public void Write(byte[] buffer, int offset, int count) { bytes.Write(buffer, offset, count); }
        public void Flush() { }
        public int Size() { return (int)bytes.Length; }
        public byte[] ToByteArray() { return bytes.ToArray(); }
    }
}

namespace Java.Net
{
    public class Socket : Java.Lang.Object
    {
        readonly System.Net.Sockets.TcpClient client;
        readonly System.Net.Sockets.NetworkStream stream;

        internal Socket(System.Net.Sockets.TcpClient client)
        {
            this.client = client;
            stream = client.GetStream();
        }

        public System.IO.Stream InputStream => stream;
        public System.IO.Stream OutputStream => stream;

        public void Close() { client.Close(); }
    }

    // The device is this machine: the socket listens on loopback.
    public class ServerSocket : Java.Lang.Object
    {
        readonly System.Net.Sockets.TcpListener listener;

        public ServerSocket(int port)
        {
            // Java's ServerSocket(port) binds every local address; this one accepts loopback
            // connections only.
            listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, port);
            listener.Start();
        }

        public Socket Accept() { return new Socket(listener.AcceptTcpClient()); }

        public void Close() { listener.Stop(); }
    }

    public static class URLDecoder
    {
        public static string Decode(string s, string enc)
        {
            if (!enc.Equals("UTF-8", StringComparison.OrdinalIgnoreCase))
            {
                throw new Java.IO.UnsupportedEncodingException(enc);
            }
            // A malformed escape such as a lone % passes through WebUtility.UrlDecode, where
            // Java's decoder throws IllegalArgumentException.
            return WebUtility.UrlDecode(s);
        }
    }
}

namespace Java.Util.Regex
{
    public class Pattern : Java.Lang.Object
    {
        // Anchored: only Java's matches(), which takes the whole input, is called.
        readonly System.Text.RegularExpressions.Regex whole;

        Pattern(string regex) { whole = new System.Text.RegularExpressions.Regex("^(?:" + regex + ")\\z"); }

        public static Pattern Compile(string regex) { return new Pattern(regex); }

        public Matcher Matcher(string input) { return new Matcher(whole.Match(input)); }
    }

    public class Matcher : Java.Lang.Object
    {
        readonly System.Text.RegularExpressions.Match match;

        internal Matcher(System.Text.RegularExpressions.Match match) { this.match = match; }

        public bool Matches() { return match.Success; }

        /// <summary>
        /// A group that took no part in the match gives an empty string here; Java gives null, and
        /// throws IllegalStateException when there was no match.
        /// </summary>
        public string Group(int group) { return match.Groups[group].Value; }
    }
}
