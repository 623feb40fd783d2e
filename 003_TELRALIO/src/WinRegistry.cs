/*
 * Returns the subkeys of parentKey whose DisplayName value matches a regular expression. Matching
 * keys stay open and pass to the caller, who must close them, while every other key is closed
 * here.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace TELRALIO
{
    public static class WinRegistry
    {
        public static RegistryKey[] FindByDisplayName(RegistryKey parentKey, string nameRegExp)
        {
            List<RegistryKey> found = new List<RegistryKey>();
            Regex regex = new Regex(nameRegExp);

            foreach (string subKeyName in parentKey.GetSubKeyNames())
            {
                RegistryKey subKey = parentKey.OpenSubKey(subKeyName);
                try
                {
                    // A missing DisplayName makes GetValue return null, and a subkey that vanished
                    // opens as null. Either way ToString throws, the empty catch swallows it, and
                    // the key counts as a non-match.
                    string displayName = subKey.GetValue("DisplayName").ToString();
                    if (regex.IsMatch(displayName))
                    {
                        found.Add(subKey);
                        continue;
                    }
                }
                catch
                {
                }
                // A key that does not match is closed here.
                if (subKey != null) subKey.Close();
            }

            return found.ToArray();
        }
    }
}
