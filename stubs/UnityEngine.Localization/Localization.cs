// Stand-in for Unity's Localization package, written for this project. The string tables of every locale are
// read from Application.dataPath/strings.json: a list of { "name": ..., "tables": { table: { entry: text } } },
// in the order the locales are offered. A LocalizedString names a table and an entry and holds variables; its
// text is the selected locale's entry with each {variable} filled in. A LocalizeStringEvent shows its string
// on the TMP_Text beside it and follows every change of the string or of the selected locale.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

namespace UnityEngine.Localization.SmartFormat.PersistentVariables
{
    public interface IVariable
    {
        object GetSourceValue();
    }

    [Serializable]
    public class StringVariable : IVariable
    {
        [SerializeField] private string m_Value;
        public string Value { get => m_Value; set => m_Value = value; }
        public object GetSourceValue() => m_Value;
    }

    [Serializable]
    public class FloatVariable : IVariable
    {
        [SerializeField] private float m_Value;
        public float Value { get => m_Value; set => m_Value = value; }
        public object GetSourceValue() => m_Value;
    }
}

namespace UnityEngine.Localization
{
    public class Locale
    {
        internal Dictionary<string, Dictionary<string, string>> tables;
        public string LocaleName { get; internal set; }
    }

    /// <summary>Enumerating it gives its variables, as Unity's (a dictionary of them) does.</summary>
    [Serializable]
    public class LocalizedString : IEnumerable<KeyValuePair<string, IVariable>>
    {
        public delegate void ChangeHandler(string value);

        [SerializeField] private string m_Table;
        [SerializeField] private string m_Entry;
        [SerializeField] private Dictionary<string, IVariable> m_Variables = new Dictionary<string, IVariable>();
        private ChangeHandler handlers;

        public LocalizedString() { }

        public LocalizedString(string table, string entry)
        {
            m_Table = table;
            m_Entry = entry;
        }

        public string TableReference => m_Table;
        public string TableEntryReference => m_Entry;
        public bool IsEmpty => string.IsNullOrEmpty(m_Entry);

        public IVariable this[string name]
        {
            get => m_Variables[name];
            set => m_Variables[name] = value;
        }

        public IEnumerator<KeyValuePair<string, IVariable>> GetEnumerator() => m_Variables.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>A new handler hears the current text at once, then every refresh and change of locale.</summary>
        public event ChangeHandler StringChanged
        {
            add
            {
                if (handlers == null) LocalizationSettings.SelectedLocaleChanged += OnLocaleChanged;
                handlers += value;
                value(GetLocalizedString());
            }
            remove
            {
                handlers -= value;
                if (handlers == null) LocalizationSettings.SelectedLocaleChanged -= OnLocaleChanged;
            }
        }

        private void OnLocaleChanged(Locale locale) => RefreshString();

        public void RefreshString() => handlers?.Invoke(GetLocalizedString());

        public string GetLocalizedString()
        {
            if (IsEmpty) return "";
            string text = null;
            LocalizationSettings.SelectedLocale?.tables.GetValueOrDefault(m_Table)?.TryGetValue(m_Entry, out text);
            if (text == null) return $"No translation found for '{m_Entry}' in {m_Table}";
            // Only {word} placeholders are filled, each from this string's own variables, and a
            // placeholder with no matching variable stays as written. Unity's Smart Format also
            // takes arguments, formatters and nested placeholders.
            return Regex.Replace(text, @"\{(\w+)\}", m =>
                m_Variables.TryGetValue(m.Groups[1].Value, out var v)
                    ? Convert.ToString(v.GetSourceValue(), CultureInfo.InvariantCulture)
                    : m.Value);
        }
    }
}

namespace UnityEngine.Localization.Settings
{
    public class LocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>();
    }

    public static class LocalizationSettings
    {
        private static LocalesProvider locales;
        private static Locale selected;

        public static event Action<Locale> SelectedLocaleChanged;

        public static LocalesProvider AvailableLocales
        {
            get
            {
                if (locales != null) return locales;
                locales = new LocalesProvider();
                var path = Path.Combine(Application.dataPath, "strings.json");
                if (File.Exists(path))
                    foreach (var l in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateArray())
                        locales.Locales.Add(new Locale
                        {
                            LocaleName = l.GetProperty("name").GetString(),
                            tables = l.GetProperty("tables").Deserialize<Dictionary<string, Dictionary<string, string>>>()
                        });
                return locales;
            }
        }

        public static Locale SelectedLocale
        {
            // With no locale chosen, this stub takes the first locale in the file, whereas Unity
            // picks the startup locale through its locale selectors.
            get => selected ?? AvailableLocales.Locales.FirstOrDefault();
            set
            {
                if (selected == value) return;
                selected = value;
                SelectedLocaleChanged?.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.Localization.Components
{
    using TMPro;

    public class LocalizeStringEvent : MonoBehaviour
    {
        [SerializeField] private LocalizedString m_StringReference = new LocalizedString();
        private LocalizedString registered;

        public LocalizedString StringReference
        {
            get => m_StringReference;
            set
            {
                Unregister();
                m_StringReference = value;
                if (isActiveAndEnabled) Register();
            }
        }

        private void OnEnable() => Register();
        private void OnDisable() => Unregister();

        private void Register()
        {
            Unregister();
            registered = m_StringReference;
            if (registered != null) registered.StringChanged += UpdateString;
        }

        private void Unregister()
        {
            if (registered != null) registered.StringChanged -= UpdateString;
            registered = null;
        }

        /// <summary>
        /// This stub writes straight to a TMP_Text on the same object. Unity's component instead
        /// raises its OnUpdateString event, which does whatever its listeners are wired to do.
        /// </summary>
        private void UpdateString(string value)
        {
            var text = GetComponent<TMP_Text>();
            if (text) text.text = value;
        }
    }
}
