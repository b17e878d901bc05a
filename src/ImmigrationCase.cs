using System;
using System.Collections.Generic;

namespace Lanreria.ImmigrationSoftware
{
    /// <summary>
    /// The answers of one case by field key. A key shared by several forms holds one answer, and
    /// keys are matched without regard to letter case, as MainForm's own key dictionary is.
    /// </summary>
    public class ImmigrationCase
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Every stored key with its value, for writing the case file.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> Values
        {
            get { return values; }
        }

        /// <summary>
        /// Returns the stored text, or an empty string for a key that was never set.
        /// </summary>
        public string GetValue(string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : string.Empty;
        }

        public void SetValue(string key, string value)
        {
            values[key] = value;
        }
    }
}
