// Small HTTP server on 127.0.0.1 shared by the stand-ins: it keeps every request it receives,
// so that tests and tries can read back what the program sent.
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace ZenroZa.Stubs
{
    public abstract class StubServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<ReceivedRequest> received = new List<ReceivedRequest>();

        protected StubServer(int port)
        {
            Url = $"http://127.0.0.1:{port}";
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(ListenAsync);
        }

        public string Url { get; }

        public List<ReceivedRequest> Received(string path)
        {
            lock (received)
                return received.Where(r => string.Equals(r.Path.Trim('/'), path.Trim('/'), StringComparison.OrdinalIgnoreCase)).ToList();
        }

        public List<ReceivedRequest> AllReceived()
        {
            lock (received)
                return received.ToList();
        }

        protected abstract Reply Handle(ReceivedRequest request);

        private async Task ListenAsync()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                _ = Task.Run(() => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            var request = new ReceivedRequest(context.Request);
            lock (received)
                received.Add(request);

            Reply reply;
            try
            {
                reply = Handle(request);
            }
            catch (Exception ex)
            {
                reply = Reply.Text(500, ex.Message);
            }

            var response = context.Response;
            response.StatusCode = reply.Status;
            foreach (var header in reply.Headers)
                response.AddHeader(header.Key, header.Value);
            if (reply.Body.Length > 0)
            {
                response.ContentType = reply.ContentType;
                response.ContentLength64 = reply.Body.Length;
                response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
            }
            response.Close();
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
        }
    }

    public class ReceivedRequest
    {
        public ReceivedRequest(HttpListenerRequest request)
        {
            Method = request.HttpMethod;
            Path = request.Url.AbsolutePath;
            Query = request.QueryString.AllKeys.Where(k => k != null).ToDictionary(k => k, k => request.QueryString[k], StringComparer.OrdinalIgnoreCase);
            Headers = request.Headers.AllKeys.ToDictionary(k => k, k => request.Headers[k], StringComparer.OrdinalIgnoreCase);
            using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
            Body = reader.ReadToEnd();
        }

        public string Method { get; }
        public string Path { get; }
        public Dictionary<string, string> Query { get; }
        public Dictionary<string, string> Headers { get; }
        public string Body { get; }

        public string Header(string name) => Headers.TryGetValue(name, out var value) ? value : null;
    }

    public class Reply
    {
        public int Status { get; set; } = 200;
        public string ContentType { get; set; } = "text/plain; charset=utf-8";
        public byte[] Body { get; set; } = new byte[0];
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>();

        public static Reply Text(int status, string text) => new Reply { Status = status, Body = Encoding.UTF8.GetBytes(text) };

        public static Reply Json(object value) => new Reply { ContentType = "application/json; charset=utf-8", Body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)) };
    }
}
