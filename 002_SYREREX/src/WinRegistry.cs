using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;


namespace SYREREX
{
	/// <summary>
	/// Searches one registry level for subkeys whose DisplayName value matches a pattern.
	/// </summary>
	public static class WinRegistry
	{
		/// <summary>
		/// Search registry for a display name using a regular expression
		/// </summary>
		/// <param Name="parentKey">Parent key like HKLM\SOFTWARE</param>
		/// <param Name="nameRegExp">regexp like ^RDM Tools</param>
		/// <returns>Array of keys</returns>
		public static RegistryKey[] FindByDisplayName(RegistryKey parentKey, string nameRegExp)
		{
			List<RegistryKey> result = new List<RegistryKey>();
			// The pattern is not anchored, so it matches anywhere in the name unless the caller
			// adds ^ or $.
			Regex re = new Regex(nameRegExp);
				foreach (String keyName in parentKey.GetSubKeyNames())
				{
					// Each matching key is returned open, and the caller owns it and must close
					// it.
					RegistryKey regKey = parentKey.OpenSubKey(keyName);
					try
					{
						// A subkey with no DisplayName value makes GetValue return null, so
						// ToString throws and the catch below skips that subkey.
						String displayNameValue = regKey.GetValue("DisplayName").ToString();
                        if (re.IsMatch(displayNameValue))
                        {
                            result.Add(regKey);
                            continue;
                        }
                    }
					catch { }
					// A key that does not match is closed here.
					if (regKey != null) regKey.Close();
				}
			return result.ToArray();
		}
	}
}
