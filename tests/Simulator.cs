using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>
    /// A device simulator from stubs/ running while the test uses it; its first line is the name
    /// it serves under (the serial port, the daemon's port).
    /// </summary>
    public sealed class Simulator : IDisposable
    {
        private static readonly Random random = new Random();
        private readonly Process process;
        public readonly string Name;

        public static string Root
        {
            get
            {
                string dir = Path.GetDirectoryName(new Uri(typeof(Simulator).Assembly.CodeBase).LocalPath);
                while (!File.Exists(Path.Combine(dir, "ZALDEDEX.slnx"))) dir = Path.GetDirectoryName(dir);
                return dir;
            }
        }

        /// <summary>
        /// The serial device simulator under a port name of its own, since the program keeps one
        /// adapter per name.
        /// </summary>
        public static Simulator Serial(string device, string options = "")
        {
            lock (random)
                return new Simulator("stubs/serial/devsim.py", device + " --link ttyUSB" + random.Next(10000, 99999) + " " + options);
        }

        public Simulator(string script, string arguments)
        {
            process = Process.Start(new ProcessStartInfo("python3", "-u " + Path.Combine(Root, script) + " " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            Name = process.StandardOutput.ReadLine();
        }

        /// <summary>
        /// The next line the simulator prints (what it received and did not answer).
        /// </summary>
        public string ReadLine() { return process.StandardOutput.ReadLine(); }

        public void Signal(string signal)
        {
            Process.Start("kill", "-" + signal + " " + process.Id).WaitForExit();
        }

        public void Dispose()
        {
            Signal("TERM");
            process.WaitForExit(5000);
        }
    }
}
