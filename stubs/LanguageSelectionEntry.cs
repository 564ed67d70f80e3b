// Stand-in for the translation library's LanguageSelectionEntry: one application's languages, built
// from its Supported, Default and Selected settings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnifiedTranslation.LanguageSelectionManager
{
	public class LanguageSelectionEntry
	{
		/// <param name="supported">Culture names separated by ';'.</param>
		/// <param name="defaultLanguage">A culture name among the supported ones, else none.</param>
		/// <param name="selectedLanguage">A culture name among the supported ones, else none.</param>
		public LanguageSelectionEntry(string applicationId, string supported, string defaultLanguage, string selectedLanguage)
		{
			ApplicationId = applicationId;
			SupportedLanguages = (supported ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(name => new CultureInfo(name))
				.Select(culture => new LanguageItem(culture.DisplayName, culture))
				.ToList();
			DefaultLanguage = Find(defaultLanguage);
			SelectedLanguage = Find(selectedLanguage);
		}

		public string ApplicationId { get; }

		public List<LanguageItem> SupportedLanguages { get; set; }

		public LanguageItem DefaultLanguage { get; set; }

		public LanguageItem SelectedLanguage { get; set; }

		private LanguageItem Find(string cultureName)
		{
			return SupportedLanguages.Find(item => item.Culture.Name == cultureName) ?? LanguageItem.NoLanguageSelected;
		}
	}
}
