using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using SYREREX;
using Xunit;

namespace Tests
{
    [Collection("Registry")]
    public class SyrerexControlTests
    {
        [Fact]
        public void ValueDisplayFormatsThroughLuminousValue()
        {
            var display = new ValueDisplay();
            display.Digits = 6;
            display.FixedDecimal = 2;
            display.ShowSign = ZALDEDEX.SignDrawing.Always;
            display.Value = 1234.567f;
            Assert.Equal("+1234.56", display.Controls.Find("number", true)[0].Text);
            display.ShowExponent = ZALDEDEX.Exponent.TwoDigitsWithSign;
            display.FixedDecimal = 3;
            display.Value = -0.000123f;
            Assert.Equal("-  0.123", display.Controls.Find("number", true)[0].Text);
            Assert.Equal("-3", display.Controls.Find("E", true)[0].Text);
            display.ShowExponent = ZALDEDEX.Exponent.OneDigit;
            Assert.Equal("-------", display.Controls.Find("number", true)[0].Text);
            display.Unit = ZALDEDEX.Units.degCelsius;
            display.ColorScheme = ZALDEDEX.ColorScheme.Amber;
            Assert.Equal(new object[] { ZALDEDEX.Units.degCelsius, ZALDEDEX.ColorScheme.Amber }, new object[] { display.Unit, display.ColorScheme });
        }

        [Fact]
        public void WebControlServesFilesAndAXTest()
        {
            int port = Http.FreePort();
            string root = Path.Combine(Path.GetTempPath(), "webcontrol-" + Guid.NewGuid().ToString("N"), "www");
            Directory.CreateDirectory(root);
            File.WriteAllText(Path.Combine(root, "index.html"), "<p>index</p>");
            File.WriteAllText(Path.Combine(root, "..", "secret.txt"), "secret");
            var web = new WebControl { HttpPort = port, Prefix = "127.0.0.1", DocumentRoot = root };
            int connects = 0;
            web.Connect += () => connects++;
            web.Run();
            try
            {
                Assert.EndsWith("<p>index</p>", Http.Request(port, "/"));
                Assert.Contains(" 404 ", Http.Request(port, "/missing.txt"));
                Assert.Contains(" 404 ", Http.Request(port, "/%2e%2e/secret.txt"));
                Assert.Matches(@"^HTTP/1\.\d 200 [^\n]*\r\n(.*\r\n)*\r\n$", Http.Request(port, "/AXTest/x?a=1"));
                web.VBAXTestResponse += (ref string[] keys, ref string[] values, ref string response) =>
                {
                    for (int i = 0; i < keys.Length; i++) response += keys[i] + "=" + values[i] + ";";
                };
                Assert.EndsWith("\r\n\r\ndevice=B520;value=12.5;", Http.Request(port, "/AXTest/x?device=B520&value=12.5&value=13"));
                Assert.Equal(5, connects);
                web.Dispose();
                Assert.Throws<System.Net.Sockets.SocketException>(() => Http.Request(port, "/"));
            }
            finally
            {
                web.Stop();
            }
        }

        [Fact]
        public void MCUControlTurnsDisplayStringsIntoDisplayCommands()
        {
            using (var sim = Simulator.Serial("MCU2"))
            {
                var mcu = new MCUControl();
                mcu.Connect(sim.Name);
                foreach (string text in new[] { "DIS:CLR", "\x1b=  H1s  255,128,050 090 045", "\x1b=  H2  255,128,050 090 045", "\x1b= !H=   12,50  V=   -3,25 ", "\x1b= !Hello", "\x1bX", "\x1b= \x1aMessage" })
                    mcu.SendTeleControlStr(text);
                mcu.Disconnect();
                foreach (string command in new[] { "DIS:CLR", "DIS:SEN Head1 slow (090,045);DIS:PHO 255.128.0;DIS:PHO:DIM 50", "DIS:SEN Head2 (090,045);DIS:PHO 255.128.0;DIS:PHO:DIM 50",
                                                   "DIS:ANG1   12.50;DIS:ANG2   -3.25", "DIS:SEN Hello", "DIS:SEN \x1aMessage" })
                    Assert.Equal(command, sim.ReadLine());
            }
        }

        [Fact]
        public void GnuPlotFindsItsBinaryInTheRegistryAndPlots()
        {
            const string uninstall = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
            Registry.LocalMachine.DeleteSubKeyTree(uninstall, false);
            Assert.Throws<NullReferenceException>(() => new GnuPlot());
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(uninstall + @"\gnuplot_is1"))
            {
                key.SetValue("DisplayName", "gnuplot 5.4 patchlevel 4");
                key.SetValue("Inno Setup: App Path", @"C:\gnuplot");
            }
            var plot = new GnuPlot();
            Assert.Equal(@"C:\gnuplot\bin\wgnuplot.exe", plot.WinBinary);

            string data = Path.Combine(Path.GetTempPath(), "gnuplot-test.plt"), png = Path.ChangeExtension(data, "png");
            File.Delete(png);
            plot.WinBinary = "gnuplot";
            plot.Terminal = "png";
            plot.PltOutFile = data;
            plot.PltScript = "set output '" + png + "'\nset title '{0}'\nsplot $DATA with lines";
            float[] c = { 0, 180 }, g = { 0, 90 };
            var values = new float[,] { { 100, 50 }, { 80, 40 } };
            plot.Plot3d_CG("test", ref c, ref g, ref values);
            for (int i = 0; i < 100 && !File.Exists(png); i++) Thread.Sleep(100);
            Assert.Equal("$DATA << EOD\n0 0 100\n0 90 50\n\n180 0 80\n180 90 40\n\n360 0 100\n360 90 50\nEOD\nset terminal png\nset output '" + png + "'\nset title 'test'\nsplot $DATA with lines\n",
                File.ReadAllText(data).Replace("\r", ""));
            Assert.True(File.Exists(png));
        }
    }
}
