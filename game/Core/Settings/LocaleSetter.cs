using UnityEngine.Localization.Settings;

namespace Core.Settings
{
    public static class LocaleSetter
    {
        /// <summary>
        /// Selects the locale at that index of the available ones and returns the index.
        /// </summary>
        public static int SetLocale(int id)
        {
            LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[id];
            return id;
        }
    }
}
