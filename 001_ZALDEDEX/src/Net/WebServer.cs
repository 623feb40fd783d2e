/*
 * Serves HTTP requests with HttpListener. On its first call Run sets up the prefixes, then starts
 * the listener and accepts contexts in a thread-pool loop, handing each one to HandleRequest on
 * its own pool item. A request whose path begins with a registered first segment, such as
 * /AXTest/..., goes to that responder; anything else is served as a file below DocumentRoot.
 * HandleRequest closes every response stream after the handler returns, so responders only write.
 * Setup runs only once, so properties changed after the first Run no longer affect prefixes,
 * defaults or authentication.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Threading;
using System.Text.RegularExpressions;
using System.IO;

namespace ZALDEDEX.Net
{

    public class WebServer
    {
        protected static Logger m_logger;
        protected static Logger Logger
        {
            get
            {
                if (m_logger == null) m_logger = new Logger("WWW");
                return m_logger;
            }
        }
        
        public delegate void AXTestResponseHandler(HttpListenerContext ctx, WebServer Server);
        protected readonly HttpListener Listener = new HttpListener();

        /// <summary>
        /// Keyed by the first segment of the URL path and compared case-sensitively, which is
        /// Dictionary's default for strings.
        /// </summary>
        protected readonly Dictionary<string, Action<HttpListenerContext, WebServer>> ResponseDict =
            new Dictionary<string, Action<HttpListenerContext, WebServer>>();

        protected string m_documentRoot = null;
        /// <summary>
        /// 21000 is the default HTTP port. A value of 0 or less leaves that scheme out, and HTTPS
        /// stays off unless Https is set.
        /// </summary>
        protected int m_http = 21000;
        protected int m_https = 0;
        protected string m_prefix = null;
        protected AuthenticationSchemes m_authenticationSchemes = AuthenticationSchemes.Anonymous;
        /// <summary>
        /// Keys compare case-insensitively, so the ToLower in GetMimeMapping does not change the
        /// result.
        /// </summary>
        public static Dictionary<string, string> MimetypeDict = 
            new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase) {
                {".css", "text/css"},
                {".html", "text/html"},
                {".ico", "image/vnd.microsoft.icon"},
                {".jpeg", "image/jpeg"},
                {".jpg", "image/jpeg"},
                {".js", "application/x-javascript"},
                {".json", "application/json"},
                {".png", "image/png"},
                {".txt", "text/plain"},
            };



        /// <summary>
        /// Example: "index.HTML" gives text/html, while "data.bin" or a name without an extension
        /// gives application/octet-stream.
        /// </summary>
        public static string GetMimeMapping(string fileName)
        {
            string fileExtension = Path.GetExtension(fileName);
            string contentType = null;

            if (fileExtension != null && fileExtension != string.Empty)
                MimetypeDict.TryGetValue(fileExtension.ToLower(), out contentType);

            if (!string.IsNullOrEmpty(contentType))
                return contentType;

            return "application/octet-stream";
        }

        public String DocumentRoot
        {
            get { return m_documentRoot; }
            set { m_documentRoot = value; }
        }

        public int Http
        {
            get { return m_http; }
            set { m_http = value; }
        }

        public int Https
        {
            get { return m_https; }
            set { m_https = value; }
        }

        public String Prefix
        {
            get { return m_prefix; }
            set { m_prefix = value; }
        }

        public AuthenticationSchemes AuthenticationSchemes
        {
            get { return m_authenticationSchemes; }
            set { m_authenticationSchemes = value; }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException for a prefix that is already registered, and
        /// prefixes added earlier from the same array stay registered. Setup registers "AXTest", so
        /// adding that name yourself fails either here, after Setup has run, or in Setup, if it is
        /// added before.
        /// </summary>
        public void AddResponder(Action<HttpListenerContext, WebServer> responder, string[] prefixes)
        {
            foreach (string ap in prefixes)
            {
                ResponseDict.Add(ap, responder);
                Logger.Debug("Added Responder for " + ap);
            }
        }

        /// <summary>
        /// Sets the length before writing the UTF-8 bytes and leaves the stream open, because
        /// HandleRequest closes it.
        /// </summary>
        public static void SendString(HttpListenerContext ctx, string Response)
        {
                byte[] b = UTF8Encoding.UTF8.GetBytes(Response);
                ctx.Response.ContentLength64 = b.Length;
                ctx.Response.ContentType = "text/plain";
                ctx.Response.OutputStream.Write(b, 0, b.Length);
        }

        public event AXTestResponseHandler AXTestResponse;

        /// <summary>
        /// Raised for each client request, before it is answered.
        /// </summary>
        public event EventHandler Connect;

        /// <summary>
        /// Lists every query parameter in the log, then lets an AXTestResponse subscriber answer;
        /// without a subscriber a fixed text is sent.
        /// </summary>
        protected static void AXTestResponder(HttpListenerContext ctx, WebServer Server)
        {
            string rval = "";
            foreach (string key in ctx.Request.QueryString.AllKeys)
            {
                rval += key + "=[" + ctx.Request.QueryString[key] + "]  ";
            }
            Logger.Debug("AX Huhu ! " + rval);
            /* if vorhanden dann automatisch aufrufen */
            if (Server.AXTestResponse != null)
                Server.AXTestResponse(ctx, Server);
            else
                WebServer.SendString(ctx, "Oh wie schön ist Panama");
        }
        protected static void StringResponse(HttpListenerContext ctx, WebServer Server)
        {

        }

        protected static void SendFileResponse(HttpListenerContext ctx, WebServer Server)
        {
            // Both paths are made absolute, so any ".." segments are resolved before the
            // containment check.
            string root = Path.GetFullPath(Server.DocumentRoot);
            string filename = Path.GetFullPath(Server.DocumentRoot + ctx.Request.Url.LocalPath);
            if (!IsBelowRoot(root, filename))
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            FileInfo fi = new FileInfo(filename);
            if (!fi.Exists)
            {
                // könnte ein Verzeichnis sein (mit index.html) ?
                DirectoryInfo dir = new DirectoryInfo(filename);
                // A directory is answered with its index.html, so "/" serves
                // DocumentRoot/index.html when that file exists.
                if (dir.Exists)
                {
                    filename = filename + "/index.html";
                    fi = new FileInfo(filename);
                }

            }
            if (fi.Exists)
            {
                using (var f = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    // The content length comes from the FileInfo taken before the file was opened.
                    ctx.Response.ContentLength64 = fi.Length;
                    ctx.Response.ContentType = GetMimeMapping(filename);
                    f.CopyTo(ctx.Response.OutputStream);
                }
            }
            else
            {
                ctx.Response.StatusCode = 404;
            }
        }

        /// <summary>
        /// Example with root C:\app\html: C:\app\html\ and C:\app\html\a.css pass, but
        /// C:\app\html2\a.css fails, because the root must be followed by a separator. The
        /// comparison ignores case.
        /// </summary>
        private static bool IsBelowRoot(string root, string path)
        {
            string trimmedRoot = root.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            if (string.Equals(path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), trimmedRoot, StringComparison.OrdinalIgnoreCase))
                return true;
            return path.StartsWith(trimmedRoot + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        protected 
        static Regex SelectorRegex = new Regex(@"^/([^/]+)/(.*)$");
        protected bool isInitialized = false;
        protected void Setup()
        {
            // Empty values fall back to host "*" and the html folder under the application's base
            // directory.
            m_prefix = String.IsNullOrEmpty(m_prefix) ? "*" : m_prefix;
            m_documentRoot = String.IsNullOrEmpty(m_documentRoot) ? AppDomain.CurrentDomain.BaseDirectory + @"html" : m_documentRoot;
            
            Logger.Debug("prefix = " + m_prefix + " documentRoot = " + m_documentRoot);
            Listener.AuthenticationSchemes = m_authenticationSchemes;

            try
            {
                if (m_http > 0)
                {
                    Logger.Debug("http://" + m_prefix + ":" + m_http);
                    // HttpListener requires each prefix to end with "/".
                    Listener.Prefixes.Add("http://" + m_prefix + ":" + m_http + "/");
                }
                if (m_https > 0)
                {
                    Logger.Debug("https://" + m_prefix + ":" + m_https);
                    Listener.Prefixes.Add("https://" + m_prefix + ":" + m_https + "/");
                }
            }
            catch (Exception e)
            {
                Logger.Error("ohh, " + e.Message);
                throw;
            }
            // Registered only once, because isInitialized stops Setup from running again.
            AddResponder(AXTestResponder, new[] { "AXTest" });
            isInitialized = true;
        }

        protected void HandleRequest(Object c)
        {
            HttpListenerContext ctx = c as HttpListenerContext;
            if (Connect != null) Connect(this, EventArgs.Empty);
            
            // Only logs which kind of identity authenticated the request; nothing here refuses
            // access.
            if (ctx.User != null)
            {
                Logger.Debug("Und ctx.User ist " + ctx.User);
                if (ctx.User.Identity.IsAuthenticated)
                {
                    if (ctx.User.Identity is HttpListenerBasicIdentity)
                    {
                        HttpListenerBasicIdentity d = (HttpListenerBasicIdentity)ctx.User.Identity;
                        Logger.Debug(String.Format("basic... {0}",d.Name));
                    }
                    else
                    if (ctx.User.Identity is System.Security.Principal.WindowsIdentity)
                    {
                        System.Security.Principal.WindowsIdentity e =
                            (System.Security.Principal.WindowsIdentity)ctx.User.Identity;
                        Logger.Debug(String.Format("user {0})", e.Name));
                    }
                    else
                    {
                        Logger.Debug(String.Format("unknown User.Identity = {0}",ctx.User.Identity));
                    }
                }
            }
            try
            {
                GroupCollection groups = SelectorRegex.Match(ctx.Request.RawUrl).Groups;
                Logger.Debug("*RawUrl* " + ctx.Request.RawUrl);
                // groups[2], the rest of the URL including any query, is only logged; responders
                // read ctx themselves.
                if (groups.Count == 3 && ResponseDict.ContainsKey(groups[1].Value))
                {
                    Logger.Debug(" **HANDLER " + groups[1].Value + " FOUND**  (" + groups[2].Value + ")");
                    ResponseDict[groups[1].Value](ctx, this);
                }
                else
                {
                    SendFileResponse(ctx, this);
                }
            }
            catch (Exception e)
            {
                Logger.Error(ctx.Request.RawUrl + ": " + e.Message);
                // Once the headers are out the status can't change any more.
                try { ctx.Response.StatusCode = 500; } catch (InvalidOperationException) { }
            }
            finally
            {
                // Closing the output stream finishes the response, including after errors and for
                // 404 answers that wrote no body.
                ctx.Response.OutputStream.Close();
                Logger.Debug("zu machen !");
            }
        }

        public void Run()
        {
            if (!isInitialized) Setup();
            // With neither port set there are no prefixes, so the listener stays stopped and the
            // accept loop below ends at once.
            if (!Listener.IsListening && Listener.Prefixes.Count > 0)
            {
                    ZALDEDEX.Logger.ZALDEDEX.Debug("Start Listener - " + Listener.Prefixes.Count);
                try
                {
                    Listener.Start();
                }
                catch (Exception e)
                {
                    ZALDEDEX.Logger.ZALDEDEX.Error("ARRRG Start Listener -> " + e.Message);
                    throw; 
                }
            }
            // The accept loop runs on a pool thread so that Run returns right away; GetContext
            // blocks until a request arrives.
            ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    while (Listener.IsListening)
                    {
                        // Each context gets its own pool item, so a slow handler does not hold up
                        // accepting new requests.
                        ThreadPool.QueueUserWorkItem(HandleRequest, Listener.GetContext());
                    }
                }
                catch (Exception e)
                {
                    // Stopping the listener makes the blocked GetContext throw, which ends the
                    // loop here with a logged error.
                    ZALDEDEX.Logger.ZALDEDEX.Error("Queue HttpListener - " + e.Message);
                }
            });
        }

        public void Stop()
        {
            // A second Stop (or a Stop after Dispose of the WebControl) finds the listener closed.
            if (Listener.IsListening) Listener.Stop();
            Listener.Close();
        }
    }
}
