namespace ZalviRex.Project.Common
{
    /// <summary>
    /// Common helper of the business layer; its callers only create it.
    /// </summary>
    public class CommonHelper
    {
    }
}
