/*
 * Starts a Python FTP server as a child process for the FTP tests and stops it afterwards. The
 * constructor writes the Python script next to a fresh temporary root, runs it with the root,
 * login, password and its own process id, and blocks until the script prints READY. The script
 * keeps retrying port 21 for up to 180 seconds, and it exits by itself once the test process is
 * gone. Dispose kills the process and removes the root and the script.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace IntegratorKSeF.Tests.Ftp
{
    /// <summary>
    /// A real FTP server (Debian python3-pyftpdlib) on 127.0.0.1 with a temporary root folder and
    /// one write-enabled user; passive data ports are taken on loopback. The program connects with
    /// FtpClient(host, 0), that is always port 21, so the server listens there; while another test
    /// run holds the port, the server waits for it.
    /// </summary>
    public sealed class FtpServerFixture : IDisposable
    {
        public const string Host = "127.0.0.1";
        public const string Login = "biuro";
        public const string Password = "tajne-haslo";

        public string Root { get; }
        private readonly string _script;
        private readonly Process _server;
        /// <summary>
        /// Server stderr, appended from the process's reader threads under a lock and included in
        /// the start-up exception.
        /// </summary>
        private readonly StringBuilder _log = new StringBuilder();

        private const string Script = @"
import os, sys, time, threading
from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer
root, user, password, ppid = sys.argv[1], sys.argv[2], sys.argv[3], int(sys.argv[4])
auth = DummyAuthorizer()
auth.add_user(user, password, root, perm='elradfmwMT')
FTPHandler.authorizer = auth
deadline = time.time() + 180
while True:
    try:
        server = FTPServer(('127.0.0.1', 21), FTPHandler)
        break
    except OSError:
        if time.time() > deadline:
            raise
        time.sleep(0.5)
def watch():
    while True:
        try:
            os.kill(ppid, 0)
        except OSError:
            os._exit(0)
        time.sleep(1)
threading.Thread(target=watch, daemon=True).start()
print('READY', flush=True)
server.serve_forever()
";

        public FtpServerFixture()
        {
            Root = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
            // Placed beside the root, not inside it, so the script never appears in the FTP
            // listing.
            _script = Root + ".py";
            File.WriteAllText(_script, Script);
            // Uses the absolute path when it exists; otherwise python3 is looked up on PATH.
            string python = File.Exists("/usr/bin/python3") ? "/usr/bin/python3" : "python3";
            var info = new ProcessStartInfo(python)
            {
                Arguments = $"\"{_script}\" \"{Root}\" {Login} {Password} {Process.GetCurrentProcess().Id}",
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            var ready = new ManualResetEventSlim();
            _server = new Process { StartInfo = info };
            _server.OutputDataReceived += (s, e) => { if (e.Data == "READY") ready.Set(); };
            _server.ErrorDataReceived += (s, e) => { lock (_log) _log.AppendLine(e.Data); };
            _server.Start();
            _server.BeginOutputReadLine();
            _server.BeginErrorReadLine();
            // 200 seconds outlasts the script's 180-second retry, so a port that never frees shows
            // up as the script's own error in the log.
            if (!ready.Wait(TimeSpan.FromSeconds(200)))
            {
                // Called here because a constructor that throws leaves no object for anyone to
                // dispose.
                Dispose();
                throw new InvalidOperationException("Serwer FTP nie wystartował: " + _log);
            }
        }

        public void Dispose()
        {
            // HasExited and Kill throw InvalidOperationException when there is no running process
            // to act on; that exception is ignored.
            try { if (!_server.HasExited) _server.Kill(); _server.WaitForExit(5000); } catch (InvalidOperationException) { }
            // Deleting the root also removes everything the tests uploaded.
            try { Directory.Delete(Root, true); File.Delete(_script); } catch (IOException) { }
        }
    }
}
