/*
 * Runs the GetDataClient program as a separate process on a free UDP port, sends it spot messages
 * as JSON datagrams over loopback, and checks the rows it writes to a SQLite database under a new
 * folder. xUnit builds a new instance for each test, so each test gets its own folder, port and
 * process from the constructor. Dispose kills the process before deleting the folder. WaitFor
 * polls the database and, when given a grid, keeps resending, because datagrams sent before the
 * client binds its port are lost.
 */
using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace Tests
{
    public class GetDataClientTests : IDisposable
    {
        private readonly string folder = Built.NewFolder();
        private readonly UdpClient sender = new UdpClient();
        private readonly int port;
        private readonly Process client;

        public GetDataClientTests()
        {
            // Binding port 0 lets the operating system pick a free port, which is released again
            // so the client can bind it.
            using (var free = new UdpClient(0))
            {
                port = ((IPEndPoint) free.Client.LocalEndPoint).Port;
            }
            client = Built.Start("GetDataClient", folder, port.ToString());
            // BeginOutputReadLine only works on redirected output, and reading it in the
            // background keeps the client from blocking on a full pipe.
            client.BeginOutputReadLine();
        }

        public void Dispose()
        {
            // The client is stopped first because it may still hold the database file open when
            // the folder is deleted.
            client.Kill();
            client.WaitForExit();
            sender.Dispose();
            Directory.Delete(folder, true);
        }

        private void Send(string message)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(message);
            sender.Send(bytes, bytes.Length, "127.0.0.1", port);
        }

        private void Send(string call, string grid)
        {
            // Call and grid go into the JSON unescaped, which is what lets tests send grids with a
            // leading space.
            Send("{\"params\":{\"CALL\":\"" + call + "\",\"GRID\":\"" + grid + "\"},\"type\":\"RX.SPOT\",\"value\":\"\"}");
        }

        // "Grid dup grid2" of the call's row, or null when it has none.
        private string Row(string call)
        {
            try
            {
                // FailIfMissing makes an absent database throw instead of creating an empty file,
                // so the catch below returns null.
                using (var conn = new SQLiteConnection("data source=" + Path.Combine(folder, "c:\\js8mapv2\\radio.db3") + ";FailIfMissing=True"))
                {
                    conn.Open();
                    var cmd = new SQLiteCommand("SELECT Grid, dup, grid2 FROM Radio_Data WHERE Call = @call", conn);
                    cmd.Parameters.AddWithValue("@call", call);
                    using (var reader = cmd.ExecuteReader())
                    {
                        return reader.Read() ? reader.GetString(0) + " " + reader.GetInt32(1) + " " + reader.GetString(2) : null;
                    }
                }
            }
            catch (SQLiteException)
            {
                // The client has not made the database or its table yet.
                return null;
            }
        }

        // Waits for the call's row; with a grid, sends the station again until it is stored, as the
        // client may not listen yet.
        private string WaitFor(string call, string grid = null)
        {
            // Polls every 100 ms for up to 30 seconds.
            for (var clock = Stopwatch.StartNew(); clock.Elapsed < TimeSpan.FromSeconds(30); Thread.Sleep(100))
            {
                if (grid != null)
                {
                    Send(call, grid);
                }
                string row = Row(call);
                if (row != null)
                {
                    return row;
                }
            }
            throw new TimeoutException(call + " was not stored");
        }

        [Fact]
        public void StoresStationsInTheirGridSlots()
        {
            Assert.Equal("FN42 2 FN42mo", WaitFor("K1ABC", "FN42"));
            Send("K2XYZ", "FN42");
            Assert.Equal("FN42 3 FN42ml", WaitFor("K2XYZ"));
            Send("K1ABC", "FN42");
            Send("K3DEF", "EN50");
            // K3DEF is sent last, so waiting for it gives the client time to handle the K1ABC
            // resend before that row is checked again.
            WaitFor("K3DEF");

            Assert.Equal("FN42 2 FN42mo", Row("K1ABC"));
            // ZALLELIN is never sent, so this row comes from the client itself.
            Assert.Equal("EN83 0 EN83hg", Row("ZALLELIN"));
        }

        [Fact]
        public void RefusedMessagesAreNotStoredAndLaterOnesAre()
        {
            WaitFor("K1ABC", " FN42");
            Send("AB1", " EN83");
            Send("KN4CRD/P", " EN83");
            // CALL is absent from params here.
            Send("{\"params\":{\"GRID\":\"EN83\"},\"type\":\"RX.SPOT\",\"value\":\"CALL\"}");
            Send("K4GHI", "EN83ab");
            Send("K2XYZ", " EN83");

            // K2XYZ was sent last, so once it is stored the refused messages before it have been
            // handled.
            Assert.Equal("EN83 2 EN83mo", WaitFor("K2XYZ"));
            Assert.Null(Row("AB1"));
            Assert.Null(Row("KN4CRD/P"));
            Assert.Null(Row("K4GHI"));
        }

        [Fact]
        public void FullGridGivesTheDefaultSlot()
        {
            WaitFor("W1ABC", "EN50");
            // Together with W1ABC this puts seven stations in EN50 before W8ABC.
            for (int other = 2; other <= 7; other++)
            {
                Send("W" + other + "ABC", "EN50");
            }
            Send("W8ABC", "EN50");

            Assert.Equal("EN50 1 EN50mm", WaitFor("W8ABC"));
        }
    }
}
