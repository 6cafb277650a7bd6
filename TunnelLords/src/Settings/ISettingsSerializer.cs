/*
 * Loads and saves SettingsData; implementations decide where the settings are stored.
 */
using TunnelLordsData;

namespace TunnelLords.Settings
{
    public interface ISettingsSerializer
    {
        SettingsData DeserializeSettings();
        void SerializeSettings(SettingsData settingsData);
    }
}
