namespace ZalviRex.Project.Contracts.Bussiness
{
    /// <summary>
    /// Marker contract shared by the business and data classes; it has no members.
    /// </summary>
    public interface IBaseBL
    {
    }
}
