/*
 * Tests the language selector's view model against a folder that stands in for the registry. Each
 * test writes its applications' Supported, Default and Selected values as files under an
 * installation folder, builds the view model and checks its Entries and its combined choice. The
 * constructor must point PRODUCT_REGISTRY at this test's folder before any view model is made,
 * because InstallationManager.Initialize reads the variable anew on each call.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnifiedTranslation.LanguageSelectionManager;
using Xunit;

namespace LanguageSelector.Tests
{
	/// <summary>
	/// One class, so that its tests run one after another: each points PRODUCT_REGISTRY at its own
	/// folder of installations before it creates the view model.
	/// </summary>
	public class LanguageSelectorViewModelTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets its own empty random folder.
		/// </summary>
		private readonly string registry = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public LanguageSelectorViewModelTests()
		{
			// This is a process-wide setting, so the tests must not run in parallel.
			Environment.SetEnvironmentVariable("PRODUCT_REGISTRY", registry);
		}

		public void Dispose()
		{
			Directory.Delete(registry, true);
		}

		private void WriteApplication(string installation, string applicationId, string supported, string defaultLanguage, string selected)
		{
			// This matches InstallationProductInfo's layout: key "Languages\<applicationId>" under
			// the installation's folder, with one file per value.
			var key = Path.Combine(registry, installation, "Languages", applicationId);
			Directory.CreateDirectory(key);
			File.WriteAllText(Path.Combine(key, "Supported"), supported);
			File.WriteAllText(Path.Combine(key, "Default"), defaultLanguage);
			File.WriteAllText(Path.Combine(key, "Selected"), selected);
		}

		[Fact]
		public void LoadsEachApplicationOnceWithTheFirstInstallationsValues()
		{
			WriteApplication("Primary", "Trend Editor", "en-US;de-DE", "en-US", "de-DE");
			WriteApplication("Secondary", "Trend Editor", "en-US;fr-FR", "en-US", "fr-FR");
			// An empty Selected names no supported culture, so the entry gets
			// LanguageItem.NoLanguageSelected.
			WriteApplication("Secondary", "Patient Monitor", "en-US", "en-US", "");

			var entries = new LanguageSelectorViewModel().Entries;

			// Trend Editor appears once, from Primary, and Patient Monitor still loads from
			// Secondary; Primary's applications come first.
			Assert.Equal(new[] { "Trend Editor", "Patient Monitor" }, entries.Select(e => e.ApplicationId));
			Assert.Equal(new[] { "en-US", "de-DE" }, entries[0].SupportedLanguages.Select(l => l.Culture.Name));
			Assert.Equal("de-DE", entries[0].SelectedLanguage.Culture.Name);
			// Assert.Same is used because the expected value is the one shared NoLanguageSelected
			// instance.
			Assert.Same(LanguageItem.NoLanguageSelected, entries[1].SelectedLanguage);
		}

		[Fact]
		public void NamesInstructorApplicationsEnUsForUsDrugsAndLimitsDocumentsToEnglish()
		{
			WriteApplication("Primary", "Documents", "de-DE;fr-FR", "de-DE", "fr-FR");
			WriteApplication("Primary", "Instructor Application", "en-US;de-DE", "en-US", "en-US");
			WriteApplication("Primary", "Trend Editor", "en-US", "en-US", "en-US");

			// Entries come in sub-key order, sorted by name with case ignored: Documents,
			// Instructor Application, Trend Editor.
			var entries = new LanguageSelectorViewModel().Entries;

			var documents = entries[0];
			// The stored de-DE;fr-FR list for Documents is expected to be replaced by a single
			// "en" item, which is then both default and selected.
			Assert.Equal("en", Assert.Single(documents.SupportedLanguages).Culture.Name);
			Assert.Same(documents.SupportedLanguages[0], documents.DefaultLanguage);
			Assert.Same(documents.SupportedLanguages[0], documents.SelectedLanguage);
			var instructor = entries[1];
			Assert.Equal("English (US drugs)", instructor.DefaultLanguage.DisplayName);
			Assert.Equal("English (US drugs)", instructor.SelectedLanguage.DisplayName);
			Assert.Equal(new[] { "English (US drugs)", new CultureInfo("de-DE").DisplayName }, instructor.SupportedLanguages.Select(l => l.DisplayName));
			// Only Instructor Application renames en-US; Trend Editor keeps the culture's own
			// display name.
			Assert.Equal(new CultureInfo("en-US").DisplayName, entries[2].SelectedLanguage.DisplayName);
		}

		[Fact]
		public void TakesTheCombinedChoiceFromInstructorApplicationWithoutDuplicateCultures()
		{
			// en-US is listed twice, but the combined list is expected to hold each culture once.
			// It comes from Instructor Application even though Trend Editor is also present.
			WriteApplication("Primary", "Instructor Application", "en-US;de-DE;en-US", "en-US", "de-DE");
			WriteApplication("Primary", "Trend Editor", "fr-FR", "fr-FR", "fr-FR");

			var viewModel = new LanguageSelectorViewModel();

			Assert.Equal(new[] { "en-US", "de-DE" }, viewModel.AllSupportedLanguages.Select(l => l.Culture.Name));
			Assert.Equal("de-DE", viewModel.AllSelectedLanguage.Culture.Name);
		}

		[Fact]
		public void FallsBackToTrendEditorThenPatientMonitorForTheCombinedChoice()
		{
			WriteApplication("Primary", "Trend Editor", "en-US;de-DE", "en-US", "de-DE");
			WriteApplication("Secondary", "Patient Monitor", "fr-FR", "fr-FR", "fr-FR");

			var viewModel = new LanguageSelectorViewModel();
			Assert.Equal(new[] { "en-US", "de-DE" }, viewModel.AllSupportedLanguages.Select(l => l.Culture.Name));
			Assert.Equal("de-DE", viewModel.AllSelectedLanguage.Culture.Name);

			// Removing Primary removes Trend Editor, so the combined choice falls back to Patient
			// Monitor's fr-FR.
			Directory.Delete(Path.Combine(registry, "Primary"), true);
			viewModel = new LanguageSelectorViewModel();
			Assert.Equal("fr-FR", Assert.Single(viewModel.AllSupportedLanguages).Culture.Name);
			Assert.Equal("fr-FR", viewModel.AllSelectedLanguage.Culture.Name);

			// With none of the three applications there is no combined choice.
			Directory.Delete(Path.Combine(registry, "Secondary"), true);
			WriteApplication("Primary", "Documents", "en", "en", "en");
			viewModel = new LanguageSelectorViewModel();
			Assert.Empty(viewModel.AllSupportedLanguages);
			Assert.Null(viewModel.AllSelectedLanguage);
		}

		[Fact]
		public void SelectAllChangedFillsOnlyEmptyRowsFirstThenMovesEveryRow()
		{
			WriteApplication("Primary", "Instructor Application", "en-US;de-DE", "en-US", "en-US");
			WriteApplication("Primary", "Patient Monitor", "en-US;de-DE", "en-US", "");
			WriteApplication("Primary", "Trend Editor", "fr-FR;en-US", "en-US", "fr-FR");
			var viewModel = new LanguageSelectorViewModel();
			var instructor = viewModel.Entries[0];
			var patientMonitor = viewModel.Entries[1];
			var trendEditor = viewModel.Entries[2];

			// The first call copies the combined en-US only into Patient Monitor's empty row;
			// Trend Editor keeps fr-FR.
			viewModel.SelectAllChanged();
			Assert.Same(viewModel.AllSelectedLanguage, patientMonitor.SelectedLanguage);
			Assert.Equal("fr-FR", trendEditor.SelectedLanguage.Culture.Name);

			viewModel.AllSelectedLanguage = viewModel.AllSupportedLanguages[1];
			// After de-DE is chosen, every row moves. Trend Editor has no de-DE, so it is expected
			// to fall back to its default, en-US.
			viewModel.SelectAllChanged();
			Assert.Same(instructor.SupportedLanguages[1], instructor.SelectedLanguage);
			Assert.Same(patientMonitor.SupportedLanguages[1], patientMonitor.SelectedLanguage);
			Assert.Same(trendEditor.DefaultLanguage, trendEditor.SelectedLanguage);
		}
	}
}
