/*
 * Declares a two-value return code, a session holder that carries tokens, the user ID, roles and
 * an error message, and a role pair with the same members as Roles.
 */
namespace ZalviRex.Project.Objects
{
    public enum ReturnCode { Success = 0, Failure = -1 };

    public class SessionDTO
    {
        public string           BearerToken         { get; set; }
        /// <summary>
        /// Typed int rather than the ReturnCode enum, so a value is compared with a cast such as
        /// (int)ReturnCode.Success, which is 0, while Failure is -1.
        /// </summary>
        public int              ReturnCode          { get; set; }
        public string           CustomData          { get; set; }
        public string           UserId              { get; set; }
        public string[]         Roles               { get; set; }
        public string           TimeStamp           { get; set; }
        public string           TokenExpiration     { get; set; }
        public string           ErrorMessage        { get; set; }
        public string           Provider            { get; set; }
        public string           Token               { get; set; }
    }

    public class Role
    {
        public string RoleId { get; set; }

        public string RoleDescription { get; set; }
    }
}
