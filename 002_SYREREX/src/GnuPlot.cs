/*
 * Drives an installed gnuplot 5 to draw intensity surfaces over C and G. The constructor finds
 * wgnuplot.exe through the Windows uninstall registry. A plot call writes the grid as inline data,
 * followed by the caller's PltScript, into a .plt file, and then starts wgnuplot on that file.
 * PltScript is a format string that gets the title as {0}, the value maximum as {1} and the fifth
 * argument as {2}. Terminal picks the gnuplot output terminal.
 */
#pragma warning disable 1591

using System;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;

namespace SYREREX
{
    [ComVisible(true)]
    [Guid(GUIDs.COM_GnuPlot)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IGnuPlot))]
    public class GnuPlot : AOBase, IGnuPlot
    {

        public GnuPlot()
            : base()
        {
            RegistryKey fkUninstall =
                Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall");

            // Takes the first matching entry that has an "Inno Setup: App Path" value. Where that
            // value is missing, GetValue returns null, ToString throws, and the loop moves on. If
            // no entry has the value, winBinary stays empty.
            RegistryKey[] gnuplotKeys = WinRegistry.FindByDisplayName(fkUninstall, @"^gnuplot 5.*");
            foreach (RegistryKey r in gnuplotKeys)
            {
                try
                {
                    winBinary = r.GetValue("Inno Setup: App Path").ToString() + @"\bin\wgnuplot.exe";
                }
                catch
                {
                    continue;
                }
                break;
            }
            // Every found key is closed, whether or not it was used.
            foreach (RegistryKey r in gnuplotKeys) r.Close();
            fkUninstall.Close();
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this empty default does not undo
        /// the path found above.
        /// </summary>
        private string winBinary = String.Empty;

        public string WinBinary
        {
            get { return winBinary; }
            set { winBinary = value; }
        }

        private string pltOutFile = String.Empty;
        /// <summary>
        /// With no path set, each read makes a new unique temp file name, so a caller must read it
        /// once and reuse that value.
        /// </summary>
        public string PltOutFile
        {
            get
            {
                if (!String.IsNullOrEmpty(pltOutFile))
                    return pltOutFile;
                else
                    return ZALDEDEX.Util.App.SpecialFolder.Temp + @"\LMTgp_" + Guid.NewGuid().ToString() + ".plt";
            }
            set { pltOutFile = value; }
        }

        private string terminal = @"wxt";
        public string Terminal 
        {
            get { return terminal; }
            set { terminal = value; }
        }


        private string pltScript = String.Empty;
        public string PltScript
        {
            get { return pltScript; }
            set { pltScript = value; }
        }

        /// <summary>
        /// Both maxima start at zero, so negative values count as 0. Example: G up to 180 with
        /// values up to 347 passes -347 and 400; G up to 90 passes 0 and 400.
        /// </summary>
        public void Plot3d_CG(string Title, ref float[] C, ref float[] G, ref float[,] Values)
        {
            float GMax = 0;
            float VMax = 0;
            for (int Ci = 0; Ci < C.Length; Ci++)
                for (int Gi = 0; Gi < G.Length; Gi++)
                {
                    GMax = Math.Max(GMax, G[Gi]);
                    VMax = Math.Max(VMax, Values[Ci, Gi]);
                }

            Plot3d_CG_manualMax(Title, ref C, ref G, ref Values, (GMax <= 90) ? 0 : (-VMax), (float)Math.Ceiling(VMax / 100.0) * 100);
        }

        public void Plot3d_CG_manualMax(string Title, ref float[] C, ref float[] G, ref float[,] Values, float GMax, float VMax)
        {
            // Read once, so the same generated path is both written and passed to gnuplot.
            string s = PltOutFile;
            try
            {
                using (StreamWriter outFile = new StreamWriter(s))
                {
                    // Writes one block per C with a blank line after each, which gnuplot reads as
                    // the rows of a surface grid.
                    outFile.WriteLine("$DATA << EOD");
                    for (int Ci = 0; Ci < C.Length; Ci++)
                    {
                        for (int Gi = 0; Gi < G.Length; Gi++)
                            outFile.WriteLine("{0} {1} {2}",
                                C[Ci].ToString(System.Globalization.CultureInfo.InvariantCulture),
                                G[Gi].ToString(System.Globalization.CultureInfo.InvariantCulture),
                                Values[Ci, Gi].ToString(System.Globalization.CultureInfo.InvariantCulture));
                        outFile.WriteLine();
                    }
                    // Repeats the first C row at 360 so the surface closes around the full circle.
                    for (int Gi = 0; Gi < G.Length; Gi++)
                        outFile.WriteLine("{0} {1} {2}", 360,
                            G[Gi].ToString(System.Globalization.CultureInfo.InvariantCulture),
                            Values[0, Gi].ToString(System.Globalization.CultureInfo.InvariantCulture));
    
                    outFile.WriteLine("EOD");
                    outFile.WriteLine("set terminal {0}", terminal);
                    outFile.WriteLine(this.PltScript, 
                        Title, 
                        VMax.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        GMax.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            catch (Exception e)
            {
                ThrowException(e.Message, ErrCode.FileIO);
            }
            try
            {
                // The -p option keeps the plot window open after gnuplot exits.
                System.Diagnostics.Process.Start(new ProcessStartInfo(winBinary)
                {
                    Arguments = "-p \"" + s + "\""
                });
            }
            catch (Exception e)
            {
                ThrowException(e.Message, ErrCode.Arg);
            }
            // Clears the set path, so the next plot gets a fresh temp file unless a path is set
            // again.
            this.pltOutFile = String.Empty;
        }
    }

}
