/*
 * Wraps one device's name-value settings; a name that isn't present reads as an empty string
 * instead of throwing.
 */
using System.Collections.Generic;

namespace IConfig
{
    public class DeviceConfig
    {
        private readonly IDictionary<string, string> settings;

        public DeviceConfig(IDictionary<string, string> settings)
        {
            // The dictionary is kept by reference, so later changes by the caller show through.
            this.settings = settings;
        }

        public string this[string name]
        {
            get
            {
                string value;
                return settings.TryGetValue(name, out value) ? value : string.Empty;
            }
        }
    }
}
