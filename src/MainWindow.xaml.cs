/*
 * Hosts the language view model. Each row's combo box writes its choice into that row's entry, and
 * the all-languages box applies its choice to every entry, then rebinds the window.
 */
using Lleap.Ui.Base.Bases.Windows;
using System.Windows;
using System.Windows.Controls;
using Lleap.EventHub.Handler.Services.LleapEventHubHandler;

namespace LanguageSelector
{
	public partial class MainWindow : LleapBaseWindow
	{
		/// <summary>
		/// While the all-box handler runs, further calls return at once, so selection events raised
		/// during rebinding cannot re-enter SelectAllChanged.
		/// </summary>
		private static bool loopStop;

		public MainWindow(LleapEventHubHandlerService lleapEventHubHandlerService) : base(lleapEventHubHandlerService)
		{
			InitializeComponent();
			DataContext = new LanguageSelectorViewModel();
		}

		private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (e.AddedItems != null && e.AddedItems.Count > 0)
			{
				((sender as FrameworkElement).DataContext as UnifiedTranslation.LanguageSelectionManager.LanguageSelectionEntry).SelectedLanguage = e.AddedItems[0] as UnifiedTranslation.LanguageSelectionManager.LanguageItem;
			}
		}

		private void ComboBoxAll_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (loopStop)
			{
				return;
			}
			loopStop = true;

			if (e.AddedItems != null && e.AddedItems.Count > 0)
			{
				(DataContext as LanguageSelectorViewModel).SelectAllChanged();

				// Clearing and restoring DataContext makes the bindings read the entries again, so
				// the rows show the new selections.
				var tmp = DataContext;
				DataContext = null;
				DataContext = tmp;
			}

			loopStop = false;
		}

		private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			(sender as DataGrid).UnselectAllCells();

		}
	}
}
