// Stand-in for Windows Management Instrumentation (System.Management), used off Windows:
// it answers the Win32_BIOS query with this machine's own id, read from /etc/machine-id.
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    /// <summary>
    /// Runs a WQL query of the form "SELECT * FROM class".
    /// </summary>
    public class ManagementObjectSearcher
    {
        private readonly string className;

        /// <summary>
        /// Takes the query; the class queried is the word after FROM.
        /// </summary>
        /// <param name="queryString">The WQL query.</param>
        public ManagementObjectSearcher(string queryString)
        {
            string[] words = queryString.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int from = Array.FindIndex(words, word => word.Equals("FROM", StringComparison.OrdinalIgnoreCase));
            this.className = from >= 0 && from + 1 < words.Length ? words[from + 1] : string.Empty;
        }

        /// <summary>
        /// Gets the objects of the class queried: Win32_BIOS has one, with this machine's id
        /// as its SerialNumber; any other class has none.
        /// </summary>
        public IEnumerable<ManagementObject> Get()
        {
            if (this.className.Equals("Win32_BIOS", StringComparison.OrdinalIgnoreCase))
            {
                ManagementObject bios = new ManagementObject();
                bios.properties["SerialNumber"] = File.ReadAllText("/etc/machine-id").Trim();
                yield return bios;
            }
        }
    }

    /// <summary>
    /// One object that a query gives, with its named properties.
    /// </summary>
    public class ManagementObject
    {
        internal readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Gets the value of a property; null where the object lacks it.
        /// </summary>
        /// <param name="propertyName">The property's name.</param>
        public object this[string propertyName]
        {
            get
            {
                object value;
                this.properties.TryGetValue(propertyName, out value);
                return value;
            }
        }
    }
}
