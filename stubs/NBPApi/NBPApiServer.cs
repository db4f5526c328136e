// Stand-in for the NBP exchange-rates API (api.nbp.pl): a loopback HttpListener serving
// /api/exchangerates/rates/{table}/{code}/{yyyy-MM-dd}/?format=json from the rates a test gives it,
// 404 for a day without a table, as NBP answers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace NBPApi
{
    public class NBPApiServer : IDisposable
    {
        private HttpListener listener;
        private readonly Dictionary<string, string> rates = new Dictionary<string, string>();

        /// <summary>
        /// Base address to put in place of https://api.nbp.pl, e.g. http://127.0.0.1:50123.
        /// </summary>
        public string Address { get; }

        public NBPApiServer()
        {
            // Another server of the tests (e.g. a passive FTP port) may take the probed port
            // before the listener starts: then probe another one.
            for (int attempt = 1; ; attempt++)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Address = "http://127.0.0.1:" + port;
                listener = new HttpListener();
                listener.Prefixes.Add(Address + "/");
                try { listener.Start(); break; }
                catch (Exception e) when ((e is HttpListenerException || e is SocketException) && attempt < 5) { }
            }
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Rate of one day: mid for tables A and B, bid and ask for table C.
        /// </summary>
        public void AddRate(string table, string code, DateTime day, string no, double mid = 0, double bid = 0, double ask = 0)
        {
            string values = table == "C"
                ? string.Format(CultureInfo.InvariantCulture, "\"bid\":{0},\"ask\":{1}", bid, ask)
                : string.Format(CultureInfo.InvariantCulture, "\"mid\":{0}", mid);
            lock (rates)
            {
                rates[Key(table, code, day.ToString("yyyy-MM-dd"))] =
                    $"{{\"table\":\"{table}\",\"currency\":\"{code}\",\"code\":\"{code}\",\"rates\":[{{\"no\":\"{no}\",\"effectiveDate\":\"{day:yyyy-MM-dd}\",{values}}}]}}";
            }
        }

        private static string Key(string table, string code, string day) => (table + "/" + code + "/" + day).ToUpperInvariant();

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }

                // /api/exchangerates/rates/{table}/{code}/{date}/
                string[] parts = context.Request.Url.AbsolutePath.Trim('/').Split('/');
                string body = null;
                if (parts.Length == 6 && parts[0] == "api" && parts[1] == "exchangerates" && parts[2] == "rates"
                    && context.Request.QueryString["format"] == "json")
                {
                    lock (rates) rates.TryGetValue(Key(parts[3], parts[4], parts[5]), out body);
                }
                context.Response.StatusCode = body == null ? 404 : 200;
                context.Response.ContentType = body == null ? "text/plain" : "application/json; charset=utf-8";
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "404 NotFound - Not Found - Brak danych");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
