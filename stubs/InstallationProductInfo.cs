// Stand-in for the installation library's InstallationProductInfo: an installation's product key, kept
// in a folder. A key is a folder (each backslash in a key path is one folder level), a value is a file
// that holds its text.
using System;
using System.IO;
using System.Linq;

namespace UnifiedTools
{
	public class InstallationProductInfo
	{
		private readonly string productFolder;

		public InstallationProductInfo(string productFolder)
		{
			this.productFolder = productFolder;
		}

		/// <summary>The key's sub-keys sorted by name with case ignored, as the registry lists them; none for a missing key.</summary>
		public string[] GetProductRegistrySubKeys(string key)
		{
			var folder = KeyFolder(key);
			if (!Directory.Exists(folder))
			{
				return new string[0];
			}
			return Directory.GetDirectories(folder).Select(Path.GetFileName).OrderBy(name => name, StringComparer.OrdinalIgnoreCase).ToArray();
		}

		/// <summary>The value's text, or null where the key or value is missing.</summary>
		public string GetProductRegistryEntry(string key, string name)
		{
			var file = Path.Combine(KeyFolder(key), name);
			return File.Exists(file) ? File.ReadAllText(file) : null;
		}

		/// <summary>Writes the value; a missing key is created only when createKey is true, else nothing is written.</summary>
		public void SetProductRegistryEntry(string key, string name, string value, bool createKey)
		{
			var folder = KeyFolder(key);
			if (!Directory.Exists(folder))
			{
				if (!createKey)
				{
					return;
				}
				Directory.CreateDirectory(folder);
			}
			File.WriteAllText(Path.Combine(folder, name), value);
		}

		private string KeyFolder(string key)
		{
			return Path.Combine(productFolder, key.Replace('\\', Path.DirectorySeparatorChar));
		}
	}
}
