// Stand-in for the installation library's InstallationManager. Each installation's product key in the
// Windows registry is kept instead in a folder named as its InstallationEnum member, under the folder
// that PRODUCT_REGISTRY names (unset: a folder "registry" beside the program).
using System;
using System.IO;

namespace UnifiedTools
{
	public class InstallationManager
	{
		public enum InstallationEnum
		{
			Primary,
			Secondary
		}

		public static InstallationManager Instance { get; } = new InstallationManager();

		private string registryFolder;

		/// <summary>Reads PRODUCT_REGISTRY anew on each call.</summary>
		public void Initialize()
		{
			registryFolder = Environment.GetEnvironmentVariable("PRODUCT_REGISTRY");
			if (string.IsNullOrEmpty(registryFolder))
			{
				registryFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registry");
			}
		}

		public InstallationProductInfo GetInstallation(string name)
		{
			return new InstallationProductInfo(Path.Combine(registryFolder, name));
		}
	}
}
