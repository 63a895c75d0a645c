using System.Collections.Generic;

namespace Carbon.Localization.Core
{
	/// <summary>
	/// Looks localisation ids up in a string table (id -> localised text). The table is copied when the service is
	/// made; to switch language, make a service over the other table and give it to the UI.
	/// </summary>
	public class LocalizationService
	{
		private readonly Dictionary<string, string> mStrings;

		public LocalizationService(IDictionary<string, string> strings)
		{
			mStrings = new Dictionary<string, string>(strings);
		}

		/// <summary>
		/// Gives the localised text for <paramref name="locId"/>. False (and null) for a null or unknown id.
		/// </summary>
		public bool TryLocalize(string locId, out string localized)
		{
			if (locId == null)
			{
				localized = null;
				return false;
			}
			return mStrings.TryGetValue(locId, out localized);
		}
	}
}
