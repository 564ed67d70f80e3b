using System;
using System.Reflection;
using System.Windows;
using Lleap.Common.Configs;
using Lleap.Common.Configs.SharedConfigurations;
using Lleap.EventHub.Handler.Services.LleapEventHubHandler;

namespace LanguageSelector
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		protected override void OnStartup(StartupEventArgs e)
		{
			// Built before the try so the catch block can bound its wait on the error log call.
			var timeouts = new ConfigStore().Build<ITimeouts>();

			try
			{
				base.OnStartup(e);

				// Fire-and-forget; startup does not wait for the session start event to be sent.
				LleapEventHubHandlerService.Instance(Assembly.GetExecutingAssembly()).SendApplicationSessionStartEventAsync().ConfigureAwait(false);
				Current.MainWindow = new MainWindow(LleapEventHubHandlerService.Instance());
				Current.MainWindow.Show();
			}
			catch (Exception ex)
			{
				// Startup failures are logged, then the program exits with an error code, since no main window is shown.
				LleapEventHubHandlerService.Instance()
						   .SendGenericLogEventAsync(Zalrevel.Events.Models.Enums.LogLevel.ERROR, ex.Message, exception: ex)
						   .Wait(timeouts.WebRequestTimeoutMs);
				Current.Shutdown(1);
			}
		}

		protected override void OnExit(ExitEventArgs e)
		{
			
			// Waits at most 3000 ms so a slow event send cannot keep the process from exiting.
			LleapEventHubHandlerService.Instance()
						   .SendApplicationSessionEndEventAsync()
						   .Wait(3000);
			
			base.OnExit(e);
		}
	}
}
