/*
 * Drives an external gnuplot program. The constructor searches the machine's uninstall registry
 * entries for a gnuplot 5 install to locate wgnuplot.exe. Plot3d_CG derives axis limits and calls
 * Plot3d_CG_manualMax. That method writes the grid as an inline data block, the terminal line and
 * the formatted PltScript to a .plt file, then starts gnuplot on it. Write failures surface as
 * FileIO and start failures as Arg.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using TELRALIO;
using Microsoft.Win32;

namespace TELRALIO
{
    [Guid(GUIDs.COMC_GnuPlot)]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public sealed class GnuPlot : Base
    {
        private string winBinary = string.Empty;
        private string pltOutFile = string.Empty;

        /// <summary>
        /// Used as a composite format string in which {0} receives the title, {1} VMax and {2}
        /// GMax, so literal braces in the script must be doubled or formatting throws.
        /// </summary>
        private string pltScript = string.Empty;

        private string terminal = "wxt";

        //Find GP Binary
        public GnuPlot()
        {
            //attempt to find binary
            RegistryKey uninstall = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall");
            // The first key that has an App Path value wins; a missing value makes GetValue return
            // null, ToString throws, and the loop moves on. If no key has one, winBinary stays
            // empty.
            RegistryKey[] results = WinRegistry.FindByDisplayName(uninstall, "^gnuplot 5.*");
            foreach (RegistryKey key in results)
            {
                try
                {
                    winBinary = key.GetValue("Inno Setup: App Path").ToString() + @"\bin\wgnuplot.exe";
                }
                catch
                {
                    continue;
                }
                break;
            }
        }

        [ComVisible(true)]
        public string WinBinary
        {
            get { return winBinary; }
            set { winBinary = value; }
        }

        [ComVisible(true)]
        public string PltOutFile
        {
            get
            {
                // When unset, each read yields a new path with a fresh GUID, so a caller must read
                // it once and reuse the result.
                if (!string.IsNullOrEmpty(pltOutFile))
                    return pltOutFile;
                else
                    return ZALDEDEX.Util.App.SpecialFolder.Temp + @"\LMTgp_" + Guid.NewGuid().ToString() + ".plt";
            }
            set { pltOutFile = value; }
        }

        [ComVisible(true)]
        public string Terminal
        {
            get { return terminal; }
            set { terminal = value; }
        }

        [ComVisible(true)]
        public string PltScript
        {
            get { return pltScript; }
            set { pltScript = value; }
        }

        /// <summary>
        /// Both maxima start at 0 and scan the full C by G grid. If the largest G exceeds 90, GMax
        /// becomes minus the unrounded VMax, otherwise 0. VMax is then rounded up to a multiple of
        /// 100; for example, G up to 180 and values up to 234.5 give GMax -234.5 and VMax 300.
        /// </summary>
        [ComVisible(true)]
        public void Plot3d_CG(string Title, ref float[] C, ref float[] G, ref float[,] Values)
        {
            float GMax, VMax;
            GMax = VMax = 0;

            //find out max-values
            for (int i = 0; i < C.Length; ++i)
            {
                for (int j = 0; j < G.Length; ++j)
                {
                    GMax = Math.Max(GMax, G[j]);
                    VMax = Math.Max(VMax, Values[i, j]);
                }
            }

            //make sure the y-plot is viewable
            if (GMax > 90)
                GMax = -VMax;
            else
                GMax = 0;

            //round up to the next 100
            VMax = (float)Math.Ceiling(VMax / 100d) * 100;

            //call the real function
            Plot3d_CG_manualMax(Title, ref C, ref G, ref Values, GMax, VMax);
        }

        /// <summary>
        /// Values must be at least C.Length by G.Length. PltOutFile is read once into outFileTmp so
        /// that the file written and the path handed to gnuplot agree. Numbers use the invariant
        /// culture so decimals keep a point.
        /// </summary>
        public void Plot3d_CG_manualMax(string Title, ref float[] C, ref float[] G, ref float[,] Values,
            float GMax, float VMax)
        {
            //internal
            string outFileTmp = PltOutFile;

            #region Generate Temporary GP-File
            try
            {
                using (StreamWriter sw = new StreamWriter(outFileTmp))
                {
                    //data
                    sw.WriteLine("$DATA << EOD");
                    for (int j = 0; j < C.Length; j++)
                    {
                        for (int k = 0; k < G.Length; k++)
                            sw.WriteLine("{0} {1} {2}", C[j].ToString(CultureInfo.InvariantCulture),
                                G[k].ToString(CultureInfo.InvariantCulture),
                                Values[j, k].ToString(CultureInfo.InvariantCulture));

                        // A blank line after each C row separates the grid rows of the surface
                        // data.
                        sw.WriteLine();
                    }
                    //redundant border on the right
                    for (int k = 0; k < G.Length; k++)
                        sw.WriteLine("{0} {1} {2}", "360",
                                G[k].ToString(CultureInfo.InvariantCulture),
                                Values[0, k].ToString(CultureInfo.InvariantCulture));

                    sw.WriteLine("EOD");

                    //terminal
                    sw.WriteLine("set terminal {0}", terminal);

                    //program
                    sw.WriteLine(pltScript, Title,
                        VMax.ToString(CultureInfo.InvariantCulture),
                        GMax.ToString(CultureInfo.InvariantCulture));
                }
            }
            catch (Exception ex)
            {
                ThrowException(ex.Message, ErrCode.FileIO);
            }
            #endregion

            #region Execute
            try
            {
                // The -p switch keeps the plot window open after gnuplot exits; an empty or wrong
                // winBinary makes this start fail.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(winBinary)
                        {
                            Arguments = "-p \"" + outFileTmp + "\""
                        });
            }
            catch (Exception ex)
            {
                ThrowException(ex.Message, ErrCode.Arg);
            }
            #endregion

            // Reached only when both steps succeed, so a caller-set path serves one plot; after an
            // error it stays set.
            pltOutFile = string.Empty;
        }
    }
}
