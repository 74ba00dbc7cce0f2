/*
 * Holds a role's ID and description, both as strings.
 */
namespace ZalviRex.Project.Objects
{
    public class Roles
    {
        public string RoleId { get; set; }

        public string RoleDescription { get; set; }
    }
}
