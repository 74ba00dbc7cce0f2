/*
 * Holds one user's account and profile data as settable properties with no behaviour. The tests
 * compare Email and UserName with the signed-up user and read stored preferences from
 * ProfileProperties.
 */
using System.Collections.Generic;

namespace ZalviRex.Project.Objects
{
    /// <summary>
    /// Profile of one user, as GetUserDetailsByUserId returns it.
    /// </summary>
    public class UserProfileDTO
    {
        public string UserId { get; set; }

        public string UserName { get; set; }

        public string FullName { get; set; }

        public string Email { get; set; }

        public bool IsApproved { get; set; }

        public bool IsLockedOut { get; set; }

        public string PasswordQuestion { get; set; }

        public string Picture { get; set; }

        public int Provider { get; set; }

        public string[] Roles { get; set; }

        /// <summary>
        /// The tests find an entry by Name, such as SelectedPreset, and read its Value.
        /// </summary>
        public List<ProfileProperties> ProfileProperties { get; set; }
    }
}
