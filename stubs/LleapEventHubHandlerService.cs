// Stand-in for the event hub handler service. The event hub is a server that is not here: each event
// is appended as one line to a log file in the temp folder instead of being sent.
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Zalrevel.Events.Models.Enums;

namespace Lleap.EventHub.Handler.Services.LleapEventHubHandler
{
	public class LleapEventHubHandlerService
	{
		private static readonly string logPath = Path.Combine(Path.GetTempPath(), "LleapEventHub.log");

		private static LleapEventHubHandlerService instance;
		private static readonly object logLock = new object();

		private readonly string applicationName;

		private LleapEventHubHandlerService(Assembly application)
		{
			applicationName = application?.GetName().Name;
		}

		/// <summary>
		/// The one service, made on the first call for the given application; later calls return it.
		/// </summary>
		public static LleapEventHubHandlerService Instance(Assembly application)
		{
			if (instance == null)
			{
				instance = new LleapEventHubHandlerService(application);
			}
			return instance;
		}

		public static LleapEventHubHandlerService Instance()
		{
			return Instance(Assembly.GetEntryAssembly());
		}

		public Task SendApplicationSessionStartEventAsync()
		{
			return Send("ApplicationSessionStart", null, null);
		}

		public Task SendApplicationSessionEndEventAsync()
		{
			return Send("ApplicationSessionEnd", null, null);
		}

		public Task SendGenericLogEventAsync(LogLevel logLevel, string message, Exception exception = null)
		{
			return Send("GenericLog " + logLevel, message, exception);
		}

		private Task Send(string eventName, string message, Exception exception)
		{
			var line = string.Join("\t", DateTime.Now.ToString("o"), applicationName, eventName, message, exception?.ToString().Replace(Environment.NewLine, " | "));
			lock (logLock)
			{
				File.AppendAllText(logPath, line + Environment.NewLine);
			}
			return Task.CompletedTask;
		}
	}
}
