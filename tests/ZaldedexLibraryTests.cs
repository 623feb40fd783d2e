/*
 * Tests ZALDEDEX library parts outside the device drivers: the LuminousValue display and its
 * fields, SensorDisplay attached to a live PTC sensor, the embedded WebServer, UDB text encoding
 * and the Logger. Display text is read back from child controls named "number" and "E", searched
 * at any depth. The web test serves a fresh temporary directory on a free port and stops the
 * server in finally.
 */
using System;
using System.IO;
using System.Linq;
using ZALDEDEX;
using ZALDEDEX.Forms;
using ZALDEDEX.Limes;
using ZALDEDEX.Net;
using Xunit;

namespace Tests
{
    public class ZaldedexLibraryTests : IClassFixture<BrickDaemon>
    {
        private readonly BrickDaemon brickd;

        public ZaldedexLibraryTests(BrickDaemon brickd) { this.brickd = brickd; }

        /// <summary>
        /// Returns the text of the first child named "number" at any depth; the [0] index throws if
        /// there is none.
        /// </summary>
        private static string Number(System.Windows.Forms.Control control) { return control.Controls.Find("number", true)[0].Text; }

        [Fact]
        public void SensorDisplayShowsEachReadingWhileAttached()
        {
            var ptc = (ZALDEDEX.IO.Tinkerforge.TFPTC)ZALDEDEX.IO.Device.Create("TFPTC");
            ptc.Connect("TF6://127.0.0.1:" + brickd.Daemon.Name + "/XYZab");
            var display = new SensorDisplay { Sensor = ptc };
            // Assigning Sensor sets the display up for the PTC: five digits, two decimals, degrees
            // Celsius.
            Assert.Equal(new object[] { 5, 2, Units.degCelsius }, new object[] { display.Display.Digits, display.Display.FixedDecimal, display.Display.Unit });
            ptc.GetReading();
            // Each GetReading updates the attached display, here with the daemon's 22.5.
            Assert.Equal("  22.50", Number(display));
            display.Device = null;
            // With Device set to null, the value is reset by hand and a new reading must leave it
            // at 0.00.
            display.Display.Value = 0;
            ptc.GetReading();
            Assert.Equal("   0.00", Number(display));
        }

        /// <summary>
        /// The number shows a sign column, the digits and the decimal point, so 5 digits with 2
        /// decimals show 12.345 as "  12.35". A value that does not fit, such as 123456, fills both
        /// fields with dashes, and so does a negative value under SignDrawing.Never. For 0.00123
        /// the exponent -3 shows only with OneDigitWithSign, and the exponent of 1.5e12 does not
        /// fit in one digit.
        /// </summary>
        [Theory]
        [InlineData(5, 2, Exponent.None, SignDrawing.OnlyNegative, 12.345f, "  12.35", "")]
        [InlineData(5, 2, Exponent.None, SignDrawing.OnlyNegative, 0.5f, "   0.50", "")]
        [InlineData(5, 2, Exponent.None, SignDrawing.OnlyNegative, 0.05f, "   0.05", "")]
        [InlineData(8, 0, Exponent.None, SignDrawing.OnlyNegative, 2e7f, " 20000000.", "")]
        [InlineData(5, 0, Exponent.None, SignDrawing.OnlyNegative, 42f, "    42.", "")]
        [InlineData(5, 2, Exponent.None, SignDrawing.OnlyNegative, 123456f, "------", "--")]
        [InlineData(5, 2, Exponent.None, SignDrawing.Never, -1f, "-----", "--")]
        [InlineData(5, 2, Exponent.None, SignDrawing.Always, 3.25f, "+  3.25", "")]
        [InlineData(5, 2, Exponent.None, SignDrawing.OnlyNegative, -3.25f, "-  3.25", "")]
        [InlineData(4, -1, Exponent.TwoDigits, SignDrawing.OnlyNegative, 12345678f, " 1.234", "7")]
        [InlineData(4, 2, Exponent.OneDigit, SignDrawing.OnlyNegative, 0.00123f, "-----", "--")]
        [InlineData(4, 2, Exponent.OneDigitWithSign, SignDrawing.OnlyNegative, 0.00123f, "  1.23", "-3")]
        [InlineData(4, 1, Exponent.OneDigit, SignDrawing.OnlyNegative, 1.5e12f, "-----", "--")]
        [InlineData(4, 2, Exponent.TwoDigits, SignDrawing.OnlyNegative, 0f, "  0.00", "0")]
        public void LuminousValueFormats(int digits, int fixedDecimal, Exponent exponent, SignDrawing sign, float value, string number, string e)
        {
            var display = new LuminousValue { Digits = digits, FixedDecimal = fixedDecimal, ShowExponent = exponent, ShowSign = sign, Value = value };
            Assert.Equal(number, Number(display));
            Assert.Equal(e, display.Controls.Find("E", true)[0].Text);
        }

        [Fact]
        public void ColorSchemeReachesTheFieldsAndAspectRatioSetsTheHeight()
        {
            var display = new LuminousValue { ColorScheme = ColorScheme.Green };
            // The scheme set on the display must reach both the number field and the exponent
            // field, and the display must take the scheme's Back colour.
            var fields = display.Controls.Find("number", true).Concat(display.Controls.Find("E", true)).Cast<LuminousField>().ToList();
            Assert.All(fields, f => Assert.Equal(ColorScheme.Green, f.ColorScheme));
            Assert.Equal(LuminousField.schemes[(int)ColorScheme.Green].Back, display.BackColor);
            fields[0].ForeColor = System.Drawing.Color.White;
            // Setting ForeColor by hand drops the field's scheme to None.
            Assert.Equal(ColorScheme.None, fields[0].ColorScheme);
            display.Width = 300;
            display.AspectRatio = 4;
            // AspectRatio is width over height: 300 / 4 gives a height of 75.
            Assert.Equal(75, display.Height);
        }

        private sealed class PaintedField : LuminousField
        {
            /// <summary>
            /// Calls the protected OnPaint with an offscreen bitmap, so painting runs without a
            /// visible window.
            /// </summary>
            public void PaintNow()
            {
                using (var bitmap = new System.Drawing.Bitmap(Width, Height))
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                    OnPaint(new System.Windows.Forms.PaintEventArgs(graphics, ClientRectangle));
            }
        }

        [Fact]
        public void FieldRefitsItsFontToNewTextAndRaisesResize()
        {
            var field = new PaintedField { BackgroundDigits = 0, Width = 200, Height = 60, Text = "1" };
            field.PaintNow();
            float one = field.Font.SizeInPoints;
            field.Text = "12345678";
            field.PaintNow();
            // Longer text must be painted in a smaller font to fit the same 200 by 60 field.
            Assert.True(field.Font.SizeInPoints < one);
            int resized = 0;
            field.Resize += (s, a) => resized++;
            field.Width = 100;
            // One width change raises Resize exactly once.
            Assert.Equal(1, resized);
        }

        [Fact]
        public void WebServerServesTheDocumentRootAndAXTest()
        {
            int port = Http.FreePort();
            string root = Path.Combine(Path.GetTempPath(), "webserver-" + Guid.NewGuid().ToString("N"), "www");
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            File.WriteAllText(Path.Combine(root, "sub", "index.html"), "<p>sub</p>");
            File.WriteAllText(Path.Combine(root, "data.json"), "{}");
            // secret.txt lies one level above the document root, and the encoded ".." request for
            // it must get 404.
            File.WriteAllText(Path.Combine(root, "..", "secret.txt"), "secret");
            var server = new WebServer { Http = port, Prefix = "127.0.0.1", DocumentRoot = root };
            server.Run();
            try
            {
                string sub = Http.Request(port, "/sub/");
                Assert.Contains("Content-Type: text/html", sub);
                Assert.EndsWith("<p>sub</p>", sub);
                Assert.Contains("Content-Type: application/json", Http.Request(port, "/data.json"));
                Assert.Contains(" 404 ", Http.Request(port, "/%2e%2e/secret.txt"));
                // Without a handler, /AXTest/ answers with a fixed text. Once AXTestResponse has a
                // handler, the handler's reply is sent instead, here built from query value a.
                Assert.EndsWith("Oh wie schön ist Panama", Http.Request(port, "/AXTest/x?a=1"));
                server.AXTestResponse += (ctx, s) => WebServer.SendString(ctx, "a is " + ctx.Request.QueryString["a"]);
                Assert.EndsWith("a is 1", Http.Request(port, "/AXTest/x?a=1"));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void UdbTextRoundTripsAndKeepsCharactersOutside32To127()
        {
            string text = "Lichtmesstechnik: Ä ö\n~ 42";
            string hidden = UDB.TextToRa(text);
            Assert.NotEqual(text, hidden);
            Assert.Equal(text, UDB.TextFromRa(hidden));
            // Characters outside 32 to 127 pass through unchanged at their positions: Ä is at
            // index 18, ö at 20 and the newline at 21 in both the text and the encoded string.
            Assert.Equal(new[] { 'Ä', 'ö', '\n' }, new[] { hidden[18], hidden[20], hidden[21] });
        }

        [Fact]
        public void LoggerWritesEachLevelThroughLog4Net()
        {
            FreshDomain.Run(LogThroughZaldedex);
            string log = File.ReadAllText(Path.Combine(Path.GetTempPath(), "zaldedex-test.log"));
            foreach (string level in new[] { "DEBUG", "INFO", "WARN", "ERROR", "FATAL" })
                Assert.Contains(level + " Test " + level.ToLower(), log);
        }

        private static void LogThroughZaldedex()
        {
            string log = Path.Combine(Path.GetTempPath(), "zaldedex-test.log");
            // Setup is static and runs before the Logger is created; the run then waits until
            // "fatal" reaches the file.
            Logger.Setup(FreshDomain.Log4NetConfig(log));
            var logger = new Logger("Test");
            logger.Debug("debug");
            logger.Info("info");
            logger.Warn("warn");
            logger.Error("error");
            logger.Fatal("fatal");
            FreshDomain.WaitForLog(log, "fatal");
        }
    }
}
