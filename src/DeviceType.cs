/*
 * Defines three device types, ATC, UTC and RTC, numbered 0 to 2.
 */
namespace App.Updater
{
    public enum DeviceType
    {
        ATC = 0,
        UTC = 1,
        RTC = 2
    }
}
