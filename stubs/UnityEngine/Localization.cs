// Stand-in for Unity's Localization package (Locale, LocalizedString, LocalizationSettings,
// LocalizeStringEvent): only the members that src/ and player/ call. A string table is the file
// Assets/Localization/<table>.json, an object of locale codes, each an object of entries; the
// first table read gives the available locales, in file order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using TMPro;
using UnityEngine.Events;
using UnityEngine.Localization.Settings;

namespace UnityEngine.Localization
{
    public struct LocaleIdentifier
    {
        public string Code { get; }

        public LocaleIdentifier(string code)
        {
            Code = code;
        }
    }

    public class Locale
    {
        public LocaleIdentifier Identifier { get; }

        public Locale(string code)
        {
            Identifier = new LocaleIdentifier(code);
        }
    }

    [Serializable]
    public class LocalizedString
    {
        public string TableReference { get; set; }
        public string TableEntryReference { get; set; }

        public LocalizedString(string tableReference, string tableEntryReference)
        {
            TableReference = tableReference;
            TableEntryReference = tableEntryReference;
        }

        /// <summary>
        /// The entry in the selected locale, or a "No translation found" text.
        /// </summary>
        public string GetLocalizedString()
        {
            return LocalizationSettings.StringDatabase.GetTableEntry(TableReference, TableEntryReference).Entry?.Value
                ?? $"No translation found for '{TableEntryReference}' in {TableReference}";
        }
    }
}

namespace UnityEngine.Localization.Tables
{
    public class SharedTableEntry
    {
        public string Key { get; internal set; }
    }

    public class StringTableEntry
    {
        public SharedTableEntry SharedEntry { get; internal set; }
        public string Value { get; internal set; }
    }

    public struct TableEntryResult
    {
        /// <summary>
        /// Null for a key that the table does not hold.
        /// </summary>
        public StringTableEntry Entry { get; internal set; }
    }
}

namespace UnityEngine.Localization.Settings
{
    public class LocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>();
    }

    public class LocalizedStringDatabase
    {
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> tables = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

        public Tables.TableEntryResult GetTableEntry(string tableReference, string tableEntryReference)
        {
            var table = GetTable(tableReference);
            // A locale code that the table lacks throws KeyNotFoundException here.
            var entries = table[LocalizationSettings.SelectedLocale.Identifier.Code];
            return new Tables.TableEntryResult
            {
                Entry = entries.TryGetValue(tableEntryReference, out string value)
                    ? new Tables.StringTableEntry { Value = value, SharedEntry = new Tables.SharedTableEntry { Key = tableEntryReference } }
                    : null
            };
        }

        internal Dictionary<string, Dictionary<string, string>> GetTable(string tableReference)
        {
            if (!tables.TryGetValue(tableReference, out var table))
            {
                string file = Path.Combine(Application.dataPath, "Localization", tableReference + ".json");
                // The file is read at once on first use and then kept, while Unity loads its
                // tables asynchronously; a missing file throws from File.ReadAllText.
                tables[tableReference] = table = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(file));
            }

            return table;
        }
    }

    public static class LocalizationSettings
    {
        private static readonly string DEFAULT_TABLE = "Localized Text";
        private static Locale selectedLocale;
        private static LocalesProvider availableLocales;

        public static LocalizedStringDatabase StringDatabase { get; private set; } = new LocalizedStringDatabase();

        /// <summary>
        /// Done from the start: tables are read when first used.
        /// </summary>
        public static AsyncOperation InitializationOperation { get; } = new AsyncOperation(true);

        public static event Action<Locale> SelectedLocaleChanged;

        public static LocalesProvider AvailableLocales
        {
            get
            {
                if (availableLocales == null)
                {
                    availableLocales = new LocalesProvider();
                    availableLocales.Locales.AddRange(StringDatabase.GetTable(DEFAULT_TABLE).Keys.Select(code => new Locale(code)));
                }

                return availableLocales;
            }
        }

        /// <summary>
        /// The first available locale until another is set; setting raises SelectedLocaleChanged.
        /// </summary>
        public static Locale SelectedLocale
        {
            get => selectedLocale ??= AvailableLocales.Locales[0];
            set
            {
                selectedLocale = value;
                SelectedLocaleChanged?.Invoke(value);
            }
        }

        internal static void Reset()
        {
            selectedLocale = null;
            availableLocales = null;
            StringDatabase = new LocalizedStringDatabase();
        }
    }
}

namespace UnityEngine.Localization.Components
{
    /// <summary>
    /// Writes its string into its object's TMP text and raises OnUpdateString, again on each
    /// locale change while enabled.
    /// </summary>
    public class LocalizeStringEvent : MonoBehaviour
    {
        private LocalizedString stringReference;

        public UnityEvent<string> OnUpdateString { get; set; } = new UnityEvent<string>();

        public LocalizedString StringReference
        {
            get => stringReference;
            set
            {
                stringReference = value;
                if (isActiveAndEnabled)
                {
                    RefreshString();
                }
            }
        }

        public void RefreshString()
        {
            if (stringReference == null)
            {
                return;
            }

            string text = stringReference.GetLocalizedString();
            // Unity's LocalizeStringEvent sets no text itself, only through listeners of
            // OnUpdateString; this stub also writes straight into any TMP_Text on the object.
            var tmpText = GetComponent<TMP_Text>();
            if (tmpText != null)
            {
                tmpText.text = text;
            }

            OnUpdateString.Invoke(text);
        }

        private void OnEnable()
        {
            LocalizationSettings.SelectedLocaleChanged += OnLocaleChanged;
            RefreshString();
        }

        private void OnDisable()
        {
            LocalizationSettings.SelectedLocaleChanged -= OnLocaleChanged;
        }

        private void OnLocaleChanged(Locale locale)
        {
            RefreshString();
        }
    }
}
