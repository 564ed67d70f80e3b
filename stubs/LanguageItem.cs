// Stand-in for the translation library's LanguageItem: a culture with the name shown for it.
using System.Globalization;

namespace UnifiedTranslation.LanguageSelectionManager
{
	public class LanguageItem
	{
		/// <summary>The selection of an entry whose language is unset or unsupported.</summary>
		public static readonly LanguageItem NoLanguageSelected = new LanguageItem("No language selected", CultureInfo.InvariantCulture);

		public LanguageItem(string displayName, CultureInfo culture)
		{
			DisplayName = displayName;
			Culture = culture;
		}

		public string DisplayName { get; set; }

		public CultureInfo Culture { get; }

		/// <summary>Two items are equal when their cultures are; == stays a reference compare.</summary>
		public override bool Equals(object obj)
		{
			return obj is LanguageItem other && Equals(Culture, other.Culture);
		}

		public override int GetHashCode()
		{
			return Culture.GetHashCode();
		}
	}
}
