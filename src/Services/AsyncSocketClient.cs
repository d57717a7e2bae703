/*
 * TCP client for tab-separated, newline-terminated text messages. ConnectAsync closes any earlier
 * connection, connects, and starts a background read loop tied to that one TcpClient. Each
 * non-empty line is split on tabs and raised through MessageReceived on the main thread. Send
 * writes text as UTF-8 under a lock, adds no line end, and logs any error. When the loop ends on
 * the current connection it closes it and raises Disconnected; a loop whose client has since been
 * replaced exits quietly.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using FenneTra.UtilityClasses;
using Xamarin.Forms;

namespace FenneTra.Services
{
    public class AsyncSocketClient
    {
        TcpClient client;
        /// <summary>
        /// Serialises writes so two Send calls from different threads cannot interleave their bytes
        /// on the stream.
        /// </summary>
        readonly object writeLock = new object();
        public event Action<string[]> MessageReceived;
        public event Action Disconnected;
        public ICommand SendCommand { get; }
        public bool IsConnected => client?.Connected == true;

        public AsyncSocketClient() { SendCommand = new Command<string>(Send); }

        public async Task<bool> ConnectAsync(string host, int port)
        {
            // Closing first nulls the field, so the old read loop finds it is no longer current
            // and exits without raising Disconnected.
            Close();
            var c = new TcpClient();
            try { await c.ConnectAsync(host, port); }
            catch (Exception ex) { ModCommon.TraceLog("AsyncSocketClient ConnectAsync " + ex.Message); c.Close(); return false; }
            client = c;
            // The loop is handed c rather than the field, so it can later tell whether it still
            // owns the current connection.
            _ = Task.Run(() => Receive(c));
            return true;
        }

        void Send(string text)
        {
            // Read once so a concurrent Close that nulls the field cannot swap the client partway
            // through the send.
            var c = client;
            if (c == null || string.IsNullOrEmpty(text)) return;
            try
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                lock (writeLock) c.GetStream().Write(bytes, 0, bytes.Length);
            }
            catch (Exception ex) { ModCommon.TraceLog("AsyncSocketClient Send " + ex.Message); }
        }

        async Task Receive(TcpClient c)
        {
            try
            {
                var reader = new StreamReader(c.GetStream(), Encoding.UTF8);
                string line;
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    var fields = line.TrimEnd('\r').Split('\t');
                    // Empty lines are dropped. Example: the line "A\tB\r" yields the fields
                    // ["A","B"].
                    if (line.Length > 0) Device.BeginInvokeOnMainThread(() => MessageReceived?.Invoke(fields));
                }
            }
            catch (Exception ex) { if (c == client) ModCommon.TraceLog("AsyncSocketClient Receive " + ex.Message); }
            // Only the loop for the current client closes it and reports the drop; a loop for a
            // replaced or already closed client returns here.
            if (c != client) return;
            Close();
            Device.BeginInvokeOnMainThread(() => Disconnected?.Invoke());
        }

        public void Close()
        {
            var c = client;
            // The field is cleared before closing, so the read loop that then fails sees c !=
            // client and stays silent.
            client = null;
            c?.Close();
        }
    }
}
