/*
 * Loads VideoConfig.xml from the application's base directory once, through the static
 * SingleConfig. Each device element becomes a DeviceConfig of all its attributes, keyed by its
 * area and name attributes joined with "/", and the indexer reads that map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using IConfig;

namespace VideoConfig
{
    public class FileConfigReader : IConfigReader
    {
        /// <summary>
        /// Static setup runs the constructor, so a missing or invalid file makes the first use of
        /// the type throw TypeInitializationException.
        /// </summary>
        public static readonly FileConfigReader SingleConfig = new FileConfigReader(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VideoConfig.xml"));

        private readonly Dictionary<string, DeviceConfig> devices = new Dictionary<string, DeviceConfig>();

        private FileConfigReader(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            foreach (XmlElement device in doc.GetElementsByTagName("device"))
            {
                Dictionary<string, string> settings = device.Attributes.Cast<XmlAttribute>().ToDictionary(attribute => attribute.Name, attribute => attribute.Value);
                // A later element with the same area and name replaces an earlier one; a missing
                // attribute reads as an empty string, giving keys such as "/name".
                devices[device.GetAttribute("area") + "/" + device.GetAttribute("name")] = new DeviceConfig(settings);
            }
        }

        public DeviceConfig this[string area, string device]
        {
            get
            {
                DeviceConfig config;
                // An unknown device gets a new empty config, so every setting read from it is an
                // empty string.
                return devices.TryGetValue(area + "/" + device, out config) ? config : new DeviceConfig(new Dictionary<string, string>());
            }
        }
    }
}
