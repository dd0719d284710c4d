/*
 * Enums for the counter export format and the sending interval.
 */
namespace Jalrovik.CounterFileSending.ValueObjects
{
    public enum FileFormat
    {
        XML = 0,
        CSV = 1
    }

    public enum SendingInterval
    {
        Daily = 0,
        Weekly = 1,
        Monthly = 2
    }
}
