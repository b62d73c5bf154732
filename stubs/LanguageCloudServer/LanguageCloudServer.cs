// Stand-in for the Language Cloud machine translation API, which can't be reached here.
// Usage: LanguageCloudServer.exe http://127.0.0.1:PORT/ engines.json
// It refuses a request without a session id, lists the engines of the JSON file and "translates" a text
// by writing it in capitals.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace LanguageCloudServer
{
    public static class LanguageCloudServer
    {
        public static void Main(string[] args)
        {
            Start(args[0], args[1]);
            Console.WriteLine("Listening on " + args[0] + ", Enter stops");
            Console.ReadLine();
        }

        public static HttpListener Start(string prefix, string enginesFile)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    try
                    {
                        Answer(context, enginesFile);
                    }
                    catch (Exception ex)
                    {
                        Write(context.Response, 500, new JObject { ["message"] = ex.Message });
                    }
                }
            });
            return listener;
        }

        private static void Answer(HttpListenerContext context, string enginesFile)
        {
            string authorization = context.Request.Headers["Authorization"] ?? string.Empty;
            string path = context.Request.Url.AbsolutePath;

            if (!authorization.StartsWith("LC sessionId=") || authorization.Length == "LC sessionId=".Length)
            {
                Write(context.Response, 401, new JObject { ["message"] = "No session id" });
            }
            else if (path.EndsWith("/translation-engines"))
            {
                Write(context.Response, 200, JObject.Parse(File.ReadAllText(enginesFile)));
            }
            else if (path.EndsWith("/translate") && context.Request.HttpMethod == "POST")
            {
                var request = JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                var translation = request["content"]["text"].Select(t => ((string)t).ToUpperInvariant());
                Write(context.Response, 200, new JObject { ["translation"] = new JArray(translation) });
            }
            else
            {
                Write(context.Response, 404, new JObject { ["message"] = "Not found: " + path });
            }
        }

        private static void Write(HttpListenerResponse response, int statusCode, JObject body)
        {
            var bytes = Encoding.UTF8.GetBytes(body.ToString());
            response.StatusCode = statusCode;
            response.ContentType = "application/json";
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
