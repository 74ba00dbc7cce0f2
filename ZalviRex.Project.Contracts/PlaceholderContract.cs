/*
 * Declares an empty class with no members in the contracts namespace.
 */
namespace  ZalviRex.Project.Contracts
{
    public class PlaceholderContract
    {
       
    }
}
