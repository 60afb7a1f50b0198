/*
 * Enumerates two levels, TTL and RS232, with implicit values 0 and 1.
 */
namespace App.Updater
{
    public enum Level
    {
        TTL,
        RS232
    }
}
