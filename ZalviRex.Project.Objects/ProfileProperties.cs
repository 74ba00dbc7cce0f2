/*
 * Holds one name and value pair, both strings, with no validation.
 */
namespace ZalviRex.Project.Objects
{
    public class ProfileProperties
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
