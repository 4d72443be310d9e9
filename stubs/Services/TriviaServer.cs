// Stand-in for the game's trivia web server, run on this machine (127.0.0.1): it takes profile
// posts at user01/Post_ProfileData.php and serves the contest flag at contest.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class TriviaServer : IDisposable
{
    private readonly bool autoPort;
    private readonly List<string> receivedProfiles = new List<string>();
    private HttpListener listener;
    private Task loop;
    private volatile bool contestAvailable = true;

    public TriviaServer(int port = 0)
    {
        autoPort = port == 0;
        Port = autoPort ? FreePort() : port;
    }

    public int Port { get; private set; }

    public string BaseUrl
    {
        get { return "http://127.0.0.1:" + Port + "/"; }
    }

    public string ProfileUrl
    {
        get { return BaseUrl + "user01/Post_ProfileData.php"; }
    }

    public string ContestXmlUrl
    {
        get { return BaseUrl + "contest.xml"; }
    }

    public bool ContestAvailable
    {
        get { return contestAvailable; }
        set { contestAvailable = value; }
    }

    /// <summary>A copy of the JsonFullStr values received so far, in order.</summary>
    public List<string> ReceivedProfiles
    {
        get
        {
            lock (receivedProfiles)
            {
                return new List<string>(receivedProfiles);
            }
        }
    }

    public void Start()
    {
        if (listener != null)
        {
            return;
        }
        for (int attempt = 0; ; attempt++)
        {
            HttpListener l = new HttpListener();
            l.Prefixes.Add(BaseUrl);
            try
            {
                l.Start();
                listener = l;
                break;
            }
            catch (HttpListenerException)
            {
                l.Close();
                if (!autoPort || attempt >= 5)
                {
                    throw;
                }
                Port = FreePort();
            }
        }
        HttpListener current = listener;
        loop = Task.Run(() => Loop(current));
    }

    public void Stop()
    {
        HttpListener l = listener;
        listener = null;
        if (l == null)
        {
            return;
        }
        l.Close();
        try
        {
            loop.Wait(TimeSpan.FromSeconds(5));
        }
        catch (AggregateException)
        {
        }
    }

    public void Dispose()
    {
        Stop();
    }

    private async Task Loop(HttpListener l)
    {
        while (l.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await l.GetContextAsync();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                return;
            }
            try
            {
                Handle(context);
            }
            catch (Exception)
            {
                context.Response.Abort();
            }
        }
    }

    private void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath;
        if (request.HttpMethod == "POST" && path == "/user01/Post_ProfileData.php")
        {
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            string profile = FormField(body, "JsonFullStr");
            if (profile == null)
            {
                Reply(context.Response, 400, "text/plain; charset=utf-8", "Missing JsonFullStr");
                return;
            }
            lock (receivedProfiles)
            {
                receivedProfiles.Add(profile);
            }
            Reply(context.Response, 200, "text/plain; charset=utf-8", "1$Profile saved");
        }
        else if (request.HttpMethod == "GET" && path == "/contest.xml")
        {
            string xml = "<contests><contest><name>Trivia</name><available>" + (contestAvailable ? "1" : "0") + "</available></contest></contests>";
            Reply(context.Response, 200, "application/xml; charset=utf-8", xml);
        }
        else
        {
            Reply(context.Response, 404, "text/plain; charset=utf-8", "Not found");
        }
    }

    private static string FormField(string body, string name)
    {
        foreach (string pair in body.Split('&'))
        {
            int eq = pair.IndexOf('=');
            string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
            if (key == name)
            {
                return eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
        }
        return null;
    }

    private static void Reply(HttpListenerResponse response, int status, string contentType, string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        response.StatusCode = status;
        response.ContentType = contentType;
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.Close();
    }

    private static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
