using System.CodeDom.Compiler;
using System.IO;
using Microsoft.CSharp;
using Xunit;

namespace Tests
{
    public static class Plugin
    {
        /// <summary>
        /// Compiles a plugin with an adapter type LOOP (offering LOOP0) and a device PluginMeter on
        /// it into a folder of its own, and returns the folder.
        /// </summary>
        public static string Build()
        {
            string dir = Path.Combine(Path.GetTempPath(), "zaldedex-plugin-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var parameters = new CompilerParameters(new[] { Path.Combine(Path.GetDirectoryName(ProgramRunner.Exe), "ZALDEDEX.dll"), "System.dll" }, Path.Combine(dir, "Plugin.dll"));
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, @"
                using System;
                using ZALDEDEX.IO;
                public interface ILOOP : IAdapter { }
                public abstract class LOOP : DirectAdapter<ILOOP>, ILOOP
                {
                    public static string[] Available { get { return new[] { ""LOOP0"" }; } }
                    protected LOOP(Uri u) : base(u) { }
                }
                public class PluginMeter : Device<ILOOP> { }");
            Assert.Empty(results.Errors);
            return dir;
        }
    }
}
