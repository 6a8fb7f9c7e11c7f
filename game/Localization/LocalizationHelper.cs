using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

namespace Localization
{
    public static class LocalizationHelper
    {
        /// <summary>
        /// A copy of the string with the variable set, so a string that others show too is never changed.
        /// </summary>
        public static LocalizedString GetLocalizedStringWithSetVariable(LocalizedString localizedString, string variableName, float value)
        {
            var copy = new LocalizedString(localizedString.TableReference, localizedString.TableEntryReference);
            foreach (var variable in localizedString) copy[variable.Key] = variable.Value;
            copy[variableName] = new FloatVariable { Value = value };
            return copy;
        }
    }
}
