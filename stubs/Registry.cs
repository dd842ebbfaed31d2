// Stand-in for the Registry library that the program references, on Microsoft.Win32.Registry
// (under Mono the registry lives in $HOME/.mono/registry). Only the calls the program makes.
using System;
using Microsoft.Win32;

namespace Registry
{
	public class Registry
	{
		RegistryKey root = Microsoft.Win32.Registry.CurrentUser;

		/// <summary>
		/// Picks the root key by its Win32 handle value, such as 2147483649 for HKEY_CURRENT_USER.
		/// </summary>
		public void RootKey(uint hive)
		{
			root = RegistryKey.OpenBaseKey((RegistryHive)unchecked((int)hive), RegistryView.Default);
		}

		/// <summary>
		/// Returns the value, or null when the key has no such value. A missing key throws.
		/// </summary>
		public object GetValue(string path, string name)
		{
			using (RegistryKey key = root.OpenSubKey(path))
			{
				if (key == null)
					throw new ArgumentException("Key " + path + " does not exist.");
				return key.GetValue(name);
			}
		}

		public void CreateSubKey(string parent, string path)
		{
			root.CreateSubKey(parent == "" ? path : parent + "\\" + path).Close();
		}

		public void SetStringValue(string path, string name, string value)
		{
			using (RegistryKey key = root.OpenSubKey(path, true))
			{
				key.SetValue(name, value);
			}
		}
	}
}
