/*
 * Declares operations to open the device's location settings and report location status.
 */
namespace CyveVel.CustomControls
{
    public interface IDeviceSettings
    {
        void OpenLocationSettings();
        string GetLocationStatus();
    }
}
