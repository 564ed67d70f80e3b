// Stand-in for the configuration library's shared timeout settings, read through ConfigStore.Build.
using System.ComponentModel;

namespace Lleap.Common.Configs.SharedConfigurations
{
	public interface ITimeouts
	{
		/// <summary>How long, in milliseconds, a call waits on a web request (an event send).</summary>
		[DefaultValue(5000)]
		int WebRequestTimeoutMs { get; }
	}
}
