/*
 * Declares a single conversion that turns a minute count into milliseconds and returns the result
 * as a string.
 */
namespace ZalviRex.Project.Contracts.Common
{
    public interface ICommonHelper
    {
        string ConvertMinutesToMilliseconds(double minutes);
    }
}
