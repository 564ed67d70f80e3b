/*
 * Reads each application's language settings from the registry of every known installation, lets
 * the user change them, and writes the changes back. The constructor builds two parallel
 * collections from the same registry values. Entries is edited by the view and carries display
 * tweaks, while OriginalEntries stays unchanged as the baseline. The constructor also gathers the
 * language list and starting choice for the select-all box. SelectAllChanged pushes that choice
 * into Entries, and OKAction compares Entries with OriginalEntries, writes the differences back,
 * then shuts the application down.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Lleap.Ui.Base.Tools;
using UnifiedTools;
using UnifiedTranslation.LanguageSelectionManager;

namespace LanguageSelector
{
	public class LanguageSelectorViewModel
	{
		protected const string EnglishWithUSDrugs = "English (US drugs)";

		private InstallationManager installationManager = InstallationManager.Instance;
		public ObservableCollection<LanguageItem> AllSupportedLanguages { get; set; }
		public LanguageItem AllSelectedLanguage { get; set; }
		public ObservableCollection<LanguageSelectionEntry> Entries { get; set; }

		public ObservableCollection<LanguageSelectionEntry> OriginalEntries { get; set; }

		public LanguageSelectorViewModel()
		{
			// Set so that the first SelectAllChanged call only fills entries that have no
			// language, leaving the existing choices alone.
			dontSetAdvancedSettingsNow = true;
			installationManager.Initialize();

			Entries = new ObservableCollection<LanguageSelectionEntry>();
			OriginalEntries = new ObservableCollection<LanguageSelectionEntry>();
			var allEntriesSupportedLanguages = new List<LanguageItem>();
			var allSupportedLanguagesInstructorApp = new List<LanguageItem>();
			LanguageItem instructorAppSelectedLanguage = null;

			foreach (var inst in Enum.GetNames(typeof(InstallationManager.InstallationEnum)))
			{
				InstallationProductInfo installation = installationManager.GetInstallation(inst);

				foreach (var reg in installation.GetProductRegistrySubKeys("Languages"))
				{
					var supported = installation.GetProductRegistryEntry("Languages\\" + reg, "Supported");
					var def = installation.GetProductRegistryEntry("Languages\\" + reg, "Default");
					var selected = installation.GetProductRegistryEntry("Languages\\" + reg, "Selected");
					bool dup = false;
					foreach (var entry in Entries)
					{
						// If an application id was already read from an earlier installation, it
						// is skipped, so the first installation in enum order that lists it
						// supplies its settings.
						if (entry.ApplicationId == reg)
						{
							dup = true;
							break;
						}
					}
					if (!dup)
					{
						LanguageSelectionEntry languageSelectionEntry = new LanguageSelectionEntry(reg, supported, def, selected);
						// For these two ids, every en-US item is relabelled to show US drugs; only
						// the Entries copy gets this label.
						if (languageSelectionEntry.ApplicationId == "Instructor Application" || languageSelectionEntry.ApplicationId == "Language for new and converted scenarios")
						{
							if (languageSelectionEntry.DefaultLanguage.Culture.Name == "en-US")
							{
								languageSelectionEntry.DefaultLanguage.DisplayName = EnglishWithUSDrugs;
							}

							if (languageSelectionEntry.SelectedLanguage.Culture.Name == "en-US")
							{
								languageSelectionEntry.SelectedLanguage.DisplayName = EnglishWithUSDrugs;
							}

							foreach (var aLanguage in languageSelectionEntry.SupportedLanguages)
							{
								if (aLanguage.Culture.Name == "en-US")
								{
									aLanguage.DisplayName = EnglishWithUSDrugs;
								}
							}
						}

						// Documents is offered in English only, whatever the registry lists.
						if (languageSelectionEntry.ApplicationId == "Documents")
						{
							var primaryLanguageCulture = new System.Globalization.CultureInfo("en");
							languageSelectionEntry.DefaultLanguage = new LanguageItem(primaryLanguageCulture.DisplayName, primaryLanguageCulture);
							languageSelectionEntry.SelectedLanguage = languageSelectionEntry.DefaultLanguage;
							languageSelectionEntry.SupportedLanguages = new List<LanguageItem> { languageSelectionEntry.DefaultLanguage };
						}
						Entries.Add(languageSelectionEntry);

						// A second, separate entry is built from the same registry values for
						// OriginalEntries, so relabels and user edits on Entries do not reach the
						// baseline that OKAction compares against.
						languageSelectionEntry = new LanguageSelectionEntry(reg, supported, def, selected);

						// Instructor Application's selection is taken whenever its key is read;
						// Trend Editor, then Patient Monitor, supply the select-all languages and
						// choice only while no selection has been found yet.
						if (languageSelectionEntry.ApplicationId == "Instructor Application")
						{
							foreach (var aLanguage in languageSelectionEntry.SupportedLanguages)
							{
								allSupportedLanguagesInstructorApp.Add(aLanguage);
							}
							instructorAppSelectedLanguage = languageSelectionEntry.SelectedLanguage;
						}

						if (instructorAppSelectedLanguage == null && languageSelectionEntry.ApplicationId == "Trend Editor")
						{
							instructorAppSelectedLanguage = languageSelectionEntry.SelectedLanguage;
							foreach (var aLanguage in languageSelectionEntry.SupportedLanguages)
							{
								allSupportedLanguagesInstructorApp.Add(aLanguage);
							}
						}

						if (instructorAppSelectedLanguage == null && languageSelectionEntry.ApplicationId == "Patient Monitor")
						{
							instructorAppSelectedLanguage = languageSelectionEntry.SelectedLanguage;
							foreach (var aLanguage in languageSelectionEntry.SupportedLanguages)
							{
								allSupportedLanguagesInstructorApp.Add(aLanguage);
							}
						}

						OriginalEntries.Add(languageSelectionEntry);

						foreach (var aLanguage in Entries.Last().SupportedLanguages)
						{
							if (!allEntriesSupportedLanguages.Contains(aLanguage))
							{
								allEntriesSupportedLanguages.Add(aLanguage);
							}
						}
					}
				}
			}

			AllSupportedLanguages = new ObservableCollection<LanguageItem>();
			AllSupportedLanguages.Clear();

			// Languages are deduplicated by culture name, keeping the first item seen.
			foreach (var language in allSupportedLanguagesInstructorApp)
			{
				bool dup = false;
				foreach (var supportedLanguage in AllSupportedLanguages)
				{
					if (supportedLanguage.Culture.Name == language.Culture.Name)
					{
						dup = true;
						break;
					}
				}
				if (!dup)
				{
					AllSupportedLanguages.Add(language);
				}
			}

			// Stays null if none of the three applications was found.
			AllSelectedLanguage = instructorAppSelectedLanguage;
		}

		bool dontSetAdvancedSettingsNow = true;

		/// <summary>
		/// Entries with no language always take the all-box choice. After the first call, every
		/// other entry takes its own supported item whose culture equals the choice, or else its
		/// default. Example: with German chosen, an entry supporting en-US and de-DE gets its de-DE
		/// item, while one supporting only en-US and fr-FR gets its DefaultLanguage.
		/// </summary>
		public void SelectAllChanged()
		{
			foreach (var entry in Entries)
			{
				if (entry.SelectedLanguage == LanguageItem.NoLanguageSelected)
				{
					entry.SelectedLanguage = AllSelectedLanguage;
				}
				else if (!dontSetAdvancedSettingsNow)
				{
					var found = false;
					foreach (var aLanguage in entry.SupportedLanguages)
					{
						if (aLanguage.Culture.Equals(AllSelectedLanguage.Culture))
						{
							entry.SelectedLanguage = aLanguage;
							found = true;
							break;
						}
					}
					
					if (!found)
					{
						entry.SelectedLanguage = entry.DefaultLanguage;
					}
				}
			}

			dontSetAdvancedSettingsNow = false;
		}

		private RelayCommand okCommand;
		public ICommand OKCommand
		{
			get
			{
				if (okCommand == null)
				{
					okCommand = new RelayCommand((p) => 
					{
						OKAction();
					});
				}
				return okCommand;
			}
		}

		/// <summary>
		/// For each entry whose selection differs from its baseline, the culture name, such as
		/// de-DE, is written to Selected under that id in every installation that has the key. The
		/// entry is compared only against the first baseline with a matching id.
		/// </summary>
		public void OKAction()
		{
			foreach (var entry in Entries)
			{
				foreach (var originalEntry in OriginalEntries)
				{
					if (originalEntry.ApplicationId == entry.ApplicationId)
					{
						if (originalEntry.SelectedLanguage != entry.SelectedLanguage)
						{
							foreach (var inst in Enum.GetNames(typeof(InstallationManager.InstallationEnum)))
							{
								InstallationProductInfo installation = installationManager.GetInstallation(inst);
								foreach (var reg in installation.GetProductRegistrySubKeys("Languages"))
								{
									if (reg == entry.ApplicationId)
									{
										installation.SetProductRegistryEntry("Languages\\" + reg, "Selected", entry.SelectedLanguage.Culture.Name, true);
									}
								}
							}

						}
						break;
					}
				}
			}
			// Shuts down whether or not anything was written.
			Application.Current.Shutdown();
		}

		private RelayCommand cancelCommand;
		public ICommand CancelCommand
		{
			get
			{
				if (cancelCommand == null)
				{
					cancelCommand = new RelayCommand((p) =>
					{
						CancelAction();
					});
				}
				return cancelCommand;
			}
		}

		/// <summary>
		/// Closes without writing, so the registry keeps the values that were read.
		/// </summary>
		public void CancelAction()
		{
			Application.Current.Shutdown();
		}
	}
}
