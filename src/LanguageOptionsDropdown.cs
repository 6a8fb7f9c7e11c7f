/*
 * Fills a dropdown with the names of the available localization locales, and on each pick applies
 * that index through LocaleSetter and saves the result as the language preference.
 */
using Core.Loading;
using Core.Settings;
using System.Collections.Generic;
using TMPro;
using UnityEngine.Events;
using UnityEngine.Localization.Settings;
using UnityEngine;

namespace UI
{
    public class LanguageOptionsDropdown : MonoBehaviour
    {
        [SerializeField] private TMP_Dropdown dropdown;

        private void Awake()
        {
            List<string> names = new List<string>();
            foreach (var locale in LocalizationSettings.AvailableLocales.Locales)
            {
                names.Add(locale.LocaleName);
            }

            dropdown.ClearOptions();
            dropdown.AddOptions(names);
            // The saved language is used as an option index, and it is set before the listener is
            // attached, so this assignment does not call SetLocaleTo.
            dropdown.value = PlayerPreferences.language;
            dropdown.onValueChanged.AddListener(SetLocaleTo);
        }

        private void SetLocaleTo(int localeId)
        {
            PlayerPreferences.language = LocaleSetter.SetLocale(localeId);
        }
    }
}
