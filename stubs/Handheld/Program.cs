// Stand-in for the handheld RFID reader device: console program, `Handheld <port>`, commands on standard input.
using System;

namespace Handheld
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.SetOut(new System.IO.StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            Device device = new Device(int.Parse(args[0]));
            device.Start();
            Console.WriteLine("handheld listening on 127.0.0.1:" + args[0] + "; type help");
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string result = device.Execute(line);
                if (result != "") Console.WriteLine(result);
            }
            device.Stop();
        }
    }
}
