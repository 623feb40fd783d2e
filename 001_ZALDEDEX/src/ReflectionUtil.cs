using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace ZALDEDEX
{
    /// <summary>
    /// Assembly information, the search paths for assemblies and plugins, and the types of all
    /// assemblies that build on this library.
    /// </summary>
    public static class ReflectionUtil
    {
        private static readonly List<string> searchPaths = new List<string>();

        public static string GetAiTitle(Assembly a) { return GetAttribute<AssemblyTitleAttribute>(a, x => x.Title); }
        public static string GetAiProduct(Assembly a) { return GetAttribute<AssemblyProductAttribute>(a, x => x.Product); }
        public static string GetAiDescription(Assembly a) { return GetAttribute<AssemblyDescriptionAttribute>(a, x => x.Description); }
        public static string GetAiVersion(Assembly a) { return a.GetName().Version.ToString(); }

        private static string GetAttribute<T>(Assembly a, Func<T, string> value) where T : Attribute
        {
            var attribute = (T)Attribute.GetCustomAttribute(a, typeof(T));
            return attribute == null ? string.Empty : value(attribute);
        }

        /// <summary>
        /// Reads the probing paths (privatePath of the probing element) from the config file of the
        /// assembly, the calling one when none is given, and adds them as search paths.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddPathAndProbingFromConfig(Assembly assembly = null)
        {
            assembly = assembly ?? Assembly.GetCallingAssembly();
            string config = assembly.Location + ".config";
            if (!File.Exists(config)) return;
            string dir = Path.GetDirectoryName(assembly.Location);
            foreach (XElement probing in XDocument.Load(config).Descendants().Where(e => e.Name.LocalName == "probing"))
                foreach (string path in ((string)probing.Attribute("privatePath") ?? "").Split(';'))
                    if (path.Trim().Length > 0)
                        AddSearchPath(Path.Combine(dir, path.Trim()));
        }

        /// <summary>
        /// Adds the directory to the search paths and loads its assemblies, so that the device and
        /// adapter types in them are found.
        /// </summary>
        public static void AddPluginDirectory(string directory)
        {
            directory = Path.GetFullPath(directory);
            AddSearchPath(directory);
            var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
            foreach (string file in Directory.GetFiles(directory, "*.dll"))
            {
                try
                {
                    if (!loaded.Contains(AssemblyName.GetAssemblyName(file).Name))
                        Assembly.LoadFrom(file);
                }
                catch (BadImageFormatException)
                {
                    // a native library: found through PATH
                }
            }
        }

        /// <summary>
        /// Assemblies are resolved from the search paths; PATH gets them for native libraries.
        /// </summary>
        private static void AddSearchPath(string directory)
        {
            lock (searchPaths)
            {
                if (searchPaths.Contains(directory)) return;
                if (searchPaths.Count == 0)
                    AppDomain.CurrentDomain.AssemblyResolve += ResolveFromSearchPaths;
                searchPaths.Add(directory);
            }
            Environment.SetEnvironmentVariable("PATH", Environment.GetEnvironmentVariable("PATH") + Path.PathSeparator + directory);
        }

        private static Assembly ResolveFromSearchPaths(object sender, ResolveEventArgs args)
        {
            string name = new AssemblyName(args.Name).Name;
            lock (searchPaths)
                foreach (string dir in searchPaths)
                    foreach (string ext in new[] { ".dll", ".exe" })
                        if (File.Exists(Path.Combine(dir, name + ext)))
                            return Assembly.LoadFrom(Path.Combine(dir, name + ext));
            return null;
        }

        /// <summary>
        /// The types of this library and of the loaded assemblies that reference it.
        /// </summary>
        public static Type[] GetTypes(Func<Type, bool> predicate)
        {
            Assembly self = typeof(ReflectionUtil).Assembly;
            var types = new List<Type>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a != self && !a.GetReferencedAssemblies().Any(n => n.Name == self.GetName().Name))
                    continue;
                try
                {
                    types.AddRange(a.GetTypes().Where(predicate));
                }
                catch (ReflectionTypeLoadException e)
                {
                    types.AddRange(e.Types.Where(t => t != null).Where(predicate));
                }
            }
            return types.ToArray();
        }

        public static Type[] GetSubclassesOf(Type baseType, Func<Type, bool> predicate)
        {
            return GetTypes(t => t.IsSubclassOf(baseType) && predicate(t));
        }
    }
}
