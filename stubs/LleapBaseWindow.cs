// Stand-in for the UI library's base window: keeps the event hub service it is given and logs each
// click that a derived window wires to LocalClickEventHandler.
using System.Windows;
using Lleap.EventHub.Handler.Services.LleapEventHubHandler;
using Zalrevel.Events.Models.Enums;

namespace Lleap.Ui.Base.Bases.Windows
{
	public class LleapBaseWindow : Window
	{
		private readonly LleapEventHubHandlerService eventHubHandlerService;

		public LleapBaseWindow(LleapEventHubHandlerService eventHubHandlerService)
		{
			this.eventHubHandlerService = eventHubHandlerService;
		}

		/// <summary>
		/// Sends an INFO log event naming the clicked control: its Name, else the control itself.
		/// </summary>
		protected void LocalClickEventHandler(object sender, RoutedEventArgs e)
		{
			var name = (sender as FrameworkElement)?.Name;
			eventHubHandlerService.SendGenericLogEventAsync(LogLevel.INFO, "Clicked " + (string.IsNullOrEmpty(name) ? sender?.ToString() : name));
		}
	}
}
