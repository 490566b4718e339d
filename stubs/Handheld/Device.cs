// Stand-in for the handheld RFID reader device: answers its framed protocol on a loopback TCP port.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Handheld
{
    public class Tag
    {
        public byte[] Epc, Tid, User = new byte[16], Reserved = new byte[8];
        public int Rssi, Antenna;

        // EPC bank: CRC word, PC word (EPC length in words), EPC.
        public byte[] EpcBank()
        {
            byte[] bank = new byte[Epc.Length + 4];
            bank[2] = (byte)((Epc.Length / 2) << 3);
            Epc.CopyTo(bank, 4);
            int crc = 0xFFFF;
            for (int i = 2; i < bank.Length; i++)
                for (int b = 7; b >= 0; b--)
                    crc = (((crc >> 15) ^ (bank[i] >> b)) & 1) != 0 ? ((crc << 1) ^ 0x1021) & 0xFFFF : (crc << 1) & 0xFFFF;
            bank[0] = (byte)(~crc >> 8);
            bank[1] = (byte)~crc;
            return bank;
        }

        public byte[] Bank(int bank)
        {
            return bank == 0 ? Reserved : bank == 1 ? EpcBank() : bank == 2 ? Tid : User;
        }
    }

    public class Device
    {
        private readonly object sync = new object();
        private readonly int port;
        private TcpListener listener;
        private TcpClient client;
        private NetworkStream stream;
        private volatile bool stopped;
        private int tidSerial = 1;

        public List<Tag> Tags = new List<Tag>();
        public int Battery = 80, Regions = 0x0F, BarcodeType;
        public string Barcode;
        public uint? NfcCard;
        public byte[] Details = Encoding.ASCII.GetBytes("RFHHA042").Concat(new byte[] { 0, 0, 0x07, 0xD0, 1, 2, 3, 2, 0, 1 }).ToArray();

        public Device(int port)
        {
            this.port = port;
            Execute("tag 3074257BF7194E4000001A85");
        }

        public void Start()
        {
            stopped = false;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            stopped = true;
            listener.Stop();
            CloseLink();
        }

        private void CloseLink()
        {
            lock (sync)
            {
                if (client != null) client.Close();
                client = null;
                stream = null;
            }
        }

        private void Serve()
        {
            while (!stopped)
            {
                try
                {
                    TcpClient c = listener.AcceptTcpClient();
                    lock (sync) { client = c; stream = c.GetStream(); }
                    Console.WriteLine("link opened");
                    List<byte> buffer = new List<byte>();
                    byte[] chunk = new byte[1024];
                    int n;
                    while ((n = c.GetStream().Read(chunk, 0, chunk.Length)) > 0)
                    {
                        buffer.AddRange(chunk.Take(n));
                        if (!ParseFrames(buffer)) break;
                    }
                }
                catch (Exception) { }
                CloseLink();
                if (!stopped) Console.WriteLine("link closed");
            }
        }

        // Takes whole frames (0x06, L, code, data, checksum) off the buffer; returns false after a disconnect command.
        private bool ParseFrames(List<byte> buffer)
        {
            while (true)
            {
                int start = buffer.IndexOf(0x06);
                if (start < 0) { buffer.Clear(); return true; }
                buffer.RemoveRange(0, start);
                if (buffer.Count < 2) return true;
                int size = buffer[1] + 1;
                if (size < 4) { buffer.RemoveAt(0); continue; }
                if (buffer.Count < size) return true;
                byte[] frame = buffer.Take(size).ToArray();
                buffer.RemoveRange(0, size);
                if (frame.Skip(1).Sum(b => b) % 256 != 0)
                    Console.WriteLine("received: frame with bad checksum " + Hex(frame));
                else if (!Handle(frame[2], frame.Skip(3).Take(size - 4).ToArray()))
                    return false;
            }
        }

        private void Send(int code, byte[] data)
        {
            byte[] frame = new byte[data.Length + 4];
            frame[0] = 0x06;
            frame[1] = (byte)(data.Length + 3);
            frame[2] = (byte)code;
            data.CopyTo(frame, 3);
            frame[frame.Length - 1] = (byte)(-frame.Skip(1).Sum(b => b));
            lock (sync)
            {
                if (stream == null) throw new InvalidOperationException("no link");
                stream.Write(frame, 0, frame.Length);
            }
        }

        private static string Hex(IEnumerable<byte> data)
        {
            return string.Concat(data.Select(b => b.ToString("X2")));
        }

        private static byte[] FromHex(string hex)
        {
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }

        // Where the seek time (milliseconds, high byte first) stands in the standard RFID parameters at d[0..]; the power byte follows.
        private static int SeekTimeAt(byte[] d)
        {
            return 1 + ((d[0] & 1) != 0 ? d[1] + 1 : 0) + ((d[0] & 16) != 0 ? 4 : 0);
        }

        // Reads the standard RFID parameters at d[0..]; returns the tags that answer and where the rest starts.
        private List<Tag> Answering(byte[] d, out int rest, out string text)
        {
            int flags = d[0], seek = SeekTimeAt(d);
            List<Tag> result = Tags.ToList();
            text = "";
            if ((flags & 1) != 0)
            {
                int n = d[1], bank = d[2], addr = (d[3] << 8) + d[4], bits = (d[5] << 8) + d[6];
                byte[] mask = d.Skip(7).Take(n - 5).ToArray();
                bool invert = (flags & 2) != 0;
                result = result.Where(t => Matches(t.Bank(bank), addr, bits, mask) != invert).ToList();
                text = string.Format(" (select{0} bank {1} bit {2} length {3} mask {4})", invert ? " not" : "", bank, addr, bits, Hex(mask));
            }
            if ((flags & 16) != 0)
                text += " password " + Hex(d.Skip(seek - 4).Take(4));
            rest = seek + 3;
            return result;
        }

        private static bool Matches(byte[] memory, int addr, int bits, byte[] mask)
        {
            for (int k = 0; k < bits; k++)
            {
                int bit = addr + k;
                if (bit / 8 >= memory.Length || k / 8 >= mask.Length) return false;
                if (((memory[bit / 8] >> (7 - bit % 8)) & 1) != ((mask[k / 8] >> (7 - k % 8)) & 1)) return false;
            }
            return true;
        }

        private bool Handle(byte code, byte[] d)
        {
            if (code >= 0x23 && code <= 0x25)
            {
                // Seeks for tags for the time that the command asks for, outside the lock so the console still acts.
                int seek = SeekTimeAt(d);
                Thread.Sleep((d[seek] << 8) + d[seek + 1]);
            }
            lock (sync)
            {
                string text;
                int rest;
                switch (code)
                {
                    case 0x01: Console.WriteLine("received: get battery"); Send(0x81, new[] { (byte)Battery }); break;
                    case 0x02: Console.WriteLine("received: get device details"); Send(0x82, Details); break;
                    case 0x03: Console.WriteLine("received: disconnect"); return false;
                    case 0x23:
                        {
                            List<Tag> tags = Answering(d, out rest, out text);
                            Console.WriteLine("received: read EPCs" + text);
                            List<byte> packet = new List<byte>();
                            int count = 0;
                            foreach (Tag t in tags)
                            {
                                byte[] bank = t.EpcBank();
                                byte[] entry = new byte[] { (byte)t.Rssi, (byte)t.Antenna, (byte)((bank.Length * 8) >> 8), (byte)(bank.Length * 8), bank[2], bank[3] }
                                    .Concat(t.Epc).Concat(new byte[] { 0, 1 }).ToArray();
                                if (packet.Count + entry.Length > 250)
                                {
                                    Send(0xA2, new byte[] { 0, (byte)count }.Concat(packet).ToArray());
                                    packet.Clear();
                                    count = 0;
                                }
                                packet.AddRange(entry);
                                count++;
                            }
                            Send(0xA2, new byte[] { 1, (byte)count }.Concat(packet).ToArray());
                            break;
                        }
                    case 0x24:
                        {
                            List<Tag> tags = Answering(d, out rest, out text);
                            int bank = d[rest], addr = ((d[rest + 1] << 8) + d[rest + 2]) * 2, words = d[rest + 3];
                            Console.WriteLine("received: read data bank {0} word {1} count {2}{3}", bank, addr / 2, words, text);
                            byte[] memory = tags.Count > 0 ? tags[0].Bank(bank) : new byte[0];
                            if (tags.Count == 0 || addr + words * 2 > memory.Length) Send(0xA3, new byte[] { (byte)tags.Count, 0 });
                            else Send(0xA3, new byte[] { (byte)tags.Count, 1 }.Concat(memory.Skip(addr).Take(words * 2)).ToArray());
                            break;
                        }
                    case 0x25:
                        {
                            List<Tag> tags = Answering(d, out rest, out text);
                            int bank = d[rest], addr = ((d[rest + 1] << 8) + d[rest + 2]) * 2, words = d[rest + 3];
                            byte[] data = d.Skip(rest + 4).ToArray();
                            Console.WriteLine("received: write data bank {0} word {1} count {2} data {3}{4}", bank, addr / 2, words, Hex(data), text);
                            byte[] memory = tags.Count > 0 ? tags[0].Bank(bank) : new byte[0];
                            bool ok = tags.Count > 0 && bank != 2 && data.Length >= words * 2 && addr + words * 2 <= memory.Length;
                            if (ok)
                            {
                                Array.Copy(data, 0, memory, addr, words * 2);
                                if (bank == 1) tags[0].Epc = memory.Skip(4).Take((memory[2] >> 3) * 2).ToArray();
                            }
                            Send(0xA4, new byte[] { (byte)tags.Count, (byte)(ok ? 1 : 0) });
                            break;
                        }
                    case 0x28: Console.WriteLine("received: set region " + d[0]); break;
                    case 0x29: Console.WriteLine("received: set EPC parameter " + string.Join(" ", d)); break;
                    case 0x2A: Console.WriteLine("received: CW signal {0} (antenna {1})", d[0] == 1 ? "on" : "off", d[1]); break;
                    case 0x2B: Console.WriteLine("received: frequency hop table " + Hex(d)); break;
                    case 0x2C: Console.WriteLine("received: get supported regions"); Send(0xA5, new[] { (byte)Regions }); break;
                    case 0x2D:
                        {
                            byte[] epc = d.Skip(2).ToArray();
                            Console.WriteLine("received: write EPC " + Hex(epc));
                            int result = Tags.Count == 0 ? 0 : Tags.Count > 1 ? 1 : epc.Length == 0 ? 2 : 3;
                            if (result == 3) Tags[0].Epc = epc;
                            Send(0xA6, new[] { (byte)result });
                            break;
                        }
                    case 0x31: Console.WriteLine("received: barcode type {0} {1}", d[0], d[1] == 1 ? "on" : "off"); break;
                    case 0x32:
                        Console.WriteLine("received: barcode decode ({0} tenths of a second)", d.Length > 0 ? d[0] : 0);
                        if (Barcode != null) Send(0xB1, new[] { (byte)BarcodeType }.Concat(Encoding.ASCII.GetBytes(Barcode)).ToArray());
                        else Send(0xB2, new byte[0]);
                        break;
                    case 0x41: Console.WriteLine("received: LED " + (d[0] == 2 ? "blinking" : "steady")); break;
                    case 0x42: Console.WriteLine("received: beep tune " + d[0]); break;
                    case 0x43: Console.WriteLine("received: vibrate" + (d.Length > 0 ? " " + d[0] : "")); break;
                    case 0x44: Console.WriteLine("received: vibrate tune " + d[0]); break;
                    case 0x51:
                        Console.WriteLine("received: NFC read");
                        if (NfcCard.HasValue) Send(0xD2, new[] { (byte)(NfcCard >> 24), (byte)(NfcCard >> 16), (byte)(NfcCard >> 8), (byte)NfcCard });
                        else Send(0xD1, new byte[0]);
                        break;
                    default: Console.WriteLine("received: command {0:X2} data {1}", code, Hex(d)); break;
                }
                return true;
            }
        }

        public const string Help =
            "tag <EPC hex> [<TID hex> [<rssi> [<antenna>]]]  put a tag in the field\n" +
            "untag <EPC hex> | notags  remove one / all tags\n" +
            "barcode <type number> <text> | barcode  barcode in front of the scanner / none\n" +
            "nfc <card number> | nfc  NFC card presented / none\n" +
            "battery <percent>  battery level\n" +
            "regions <mask>  supported regions mask\n" +
            "trigger | shake | low | empty | charging  button, shake, low/empty battery, charging\n" +
            "error <code>  error report\n" +
            "tags  list the field\n" +
            "help | quit";

        public string Execute(string line)
        {
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return "";
            try
            {
                lock (sync)
                {
                    switch (w[0])
                    {
                        case "tag":
                            Tags.RemoveAll(t => Hex(t.Epc) == w[1].ToUpperInvariant());
                            Tags.Add(new Tag
                            {
                                Epc = FromHex(w[1]),
                                Tid = FromHex(w.Length > 2 ? w[2] : "E2801130" + (tidSerial++).ToString("X8")),
                                Rssi = w.Length > 3 ? int.Parse(w[3]) : 60,
                                Antenna = w.Length > 4 ? int.Parse(w[4]) : 0
                            });
                            return Tags.Count + " tag(s) in the field";
                        case "untag": Tags.RemoveAll(t => Hex(t.Epc) == w[1].ToUpperInvariant()); return Tags.Count + " tag(s) in the field";
                        case "notags": Tags.Clear(); return "no tags in the field";
                        case "tags":
                            return Tags.Count == 0 ? "no tags in the field" : string.Join("\n", Tags.Select(t =>
                                string.Format("EPC {0} TID {1} rssi {2} antenna {3} user {4}", Hex(t.Epc), Hex(t.Tid), t.Rssi, t.Antenna, Hex(t.User))));
                        case "barcode":
                            Barcode = w.Length > 2 ? string.Join(" ", w.Skip(2)) : null;
                            BarcodeType = w.Length > 2 ? int.Parse(w[1]) : 0;
                            return Barcode == null ? "no barcode" : "barcode type " + BarcodeType + ": " + Barcode;
                        case "nfc":
                            NfcCard = w.Length > 1 ? uint.Parse(w[1]) : (uint?)null;
                            return NfcCard.HasValue ? "NFC card " + NfcCard : "no NFC card";
                        case "battery": Battery = int.Parse(w[1]); return "battery " + Battery + "%";
                        case "regions": Regions = Convert.ToInt32(w[1], w[1].StartsWith("0x") ? 16 : 10); return "regions mask " + Regions;
                        case "trigger": Send(0xC1, new byte[0]); return "sent: button";
                        case "shake": Send(0xC2, new byte[0]); return "sent: shake";
                        case "low": Send(0x83, new byte[0]); return "sent: low battery";
                        case "empty": Send(0x84, new byte[0]); return "sent: empty battery";
                        case "charging": Send(0x85, new byte[0]); return "sent: charging";
                        case "error": Send(0xFF, new[] { Convert.ToByte(w[1], w[1].StartsWith("0x") ? 16 : 10) }); return "sent: error " + w[1];
                        case "help": return Help;
                        case "quit": return "bye";
                        default: return "unknown command; type help";
                    }
                }
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
    }
}
