// ZALDEDEX's library calls as a program uses them: a SensorDisplay in a form showing the readings
// of a TFPTC, and the web server serving a file.
// Usage: ZaldedexExample <TF URI of a PTC bricklet, e.g. TF0://127.0.0.1:4223/pt1>
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using ZALDEDEX.Forms;
using ZALDEDEX.IO.Tinkerforge;
using ZALDEDEX.Net;

static class Example
{
    [STAThread]
    static int Main(string[] args)
    {
        // The result is cast to TFPTC, so Create must yield that type for the name "TFPTC".
        var ptc = (TFPTC)ZALDEDEX.IO.Device.Create("TFPTC");
        ptc.Connect(args[0]);
        var display = new SensorDisplay { Dock = DockStyle.Fill, Sensor = ptc };
        var form = new Form { Text = "SensorDisplay: " + ptc.Model, Width = 480, Height = 200 };
        form.Controls.Add(display);
        int n = 0;
        var timer = new Timer { Interval = 1000 };
        timer.Tick += (s, e) =>
        {
            // The comparison uses n before the increment: ticks one to five print readings 1 to 5,
            // and the sixth tick closes the form, ending Application.Run.
            if (n++ == 5)
            {
                form.Close();
                return;
            }
            float celsius = ptc.GetReading().Data;
            Console.WriteLine("reading {0}: {1} °C, SensorDisplay shows [{2}]", n, celsius, display.Display.Controls.Find("number", true)[0].Text);
        };
        // The timer starts only once the form is shown, so no tick reads before the display is on
        // screen.
        form.Shown += (s, e) => timer.Start();
        Application.Run(form);

        // Binding to port 0 lets the OS pick a free port; stopping the listener right away frees
        // that port for the web server.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        string root = Path.Combine(Path.GetTempPath(), "zaldedex-www");
        Directory.CreateDirectory(root);
        File.WriteAllText(Path.Combine(root, "index.html"), "<h1>ZALDEDEX WebServer</h1>");
        var server = new WebServer { Http = port, Prefix = "127.0.0.1", DocumentRoot = root };
        server.Run();
        var client = new WebClient();
        // ResponseHeaders belong to the last request, so this prints the Content-Type header of
        // the GET just made.
        Console.WriteLine("GET / -> {0} [{1}]", client.DownloadString("http://127.0.0.1:" + port + "/"), client.ResponseHeaders["Content-Type"]);
        server.Stop();
        return 0;
    }
}
