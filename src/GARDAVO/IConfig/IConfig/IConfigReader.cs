/*
 * Gives a device's settings looked up by area and device name.
 */
namespace IConfig
{
    public interface IConfigReader
    {
        DeviceConfig this[string area, string device] { get; }
    }
}
