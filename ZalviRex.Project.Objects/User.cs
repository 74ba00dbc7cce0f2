/*
 * Defines the user account shapes. User is the full profile record, and SignIn carries credentials
 * plus the fields needed to create a user from another source. UserActivityLog records one
 * session's sign-in and sign-out, and UserRoles is a value and text pair held in User.userRoles.
 * All are plain property holders with no checks, so pairs such as Password and ConfirmPassword are
 * never compared here, and dates, activity windows and login flags are stored as strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZalviRex.Project.Objects
{
    public class User
    {
        public string UserID { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string UserName { get; set; }

        public string Title { get; set; }

        public string UserType { get; set; }

        public string Address { get; set; }

        public string City { get; set; }

        public string Zipcode { get; set; }

        public string Country { get; set; }

        public string Phone { get; set; }

        public string EmailId { get; set; }
        
        public string IS_Role { get; set; }

        public string ZalviRex_Role { get; set; }

        /// <summary>
        /// IS_Approved and ZalviRex_Approved are separate flags that both default to false, and
        /// nothing here links one to the other.
        /// </summary>
        public Boolean IS_Approved { get; set; }

        public Boolean ZalviRex_Approved { get; set; }

        public string Remarks { get; set; }

        /// <summary>
        /// The only numeric field on User; it defaults to 0 and is not tied to any project list.
        /// </summary>
        public int No_Projects { get; set; }

        public string Registration_Date { get; set; }

        public string Link { get; set; }

        public string HintQuestion { get; set; }

        public string HintAnswer { get; set; }

        public string Gender { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string State { get; set; }

        public string AlternateEmail { get; set; }

        public string Mobile { get; set; }

        /// <summary>
        /// Password, ConfirmPassword, OldPassword and NewPassword are independent strings, so any
        /// match between them must be checked by the code that fills them.
        /// </summary>
        public string Password { get; set; }

        public string ConfirmPassword { get; set; }
        public string RoleDescription { get; set; }
     
        public string LogInValidationInfo { get; set; }

        public string SourceType { get; set; }
        
        public string GrantedCategory { get; set; }

        public string GrantedPreset { get; set; }

        public string TrustToken { get; set; }

        public bool IsMyProfile { get; set; }

        public string CurrentBrowserName { get; set; }

        public string CurrentDevice { get; set; }
 
        public Boolean ZalviRexVerifiedUser { get; set; }

        public bool isNewUser { get; set; }

        public string LastSignIn { get; set; }

        public string LastSignOut { get; set; }

        public string PresetRoomsAssigned { get; set; }

        public string Status { get; set; }

        public string LoggedInUserRole { get; set; }

        public string Environment { get; set; }

        public string UserActivityLogId { get; set; }

        public string IsCurrently_LoggedIn { get; set; }

        /// <summary>
        /// Each of these window flags is a string, so its meaning depends on the values callers
        /// store.
        /// </summary>
        public string Logged_in7Days { get; set; }

        public string Logged_in15Days { get; set; }

        public string Logged_in30Days { get; set; }

        public string OperatingSystem { get; set; }

        public string UpdateTrustToken { get; set; }

        public string NewPassword { get; set; }

        public string OldPassword { get; set; }

        /// <summary>
        /// Not initialized, so it is null until assigned rather than an empty list.
        /// </summary>
        public List<UserRoles> userRoles { get; set; }

        public bool IsOtherSourceRegistredUser { get; set; }

        public string IP_Address { get; set; }

        public string Browser { get; set; }
    }

    public class SignIn
    {
        public string EmailId { get; set; }

        /// <summary>
        /// This DataAnnotations attribute only marks the field as a password for display and
        /// templating; it adds no validation rule.
        /// </summary>
        [DataType(DataType.Password)]
        public string Password { get; set; }

        public Boolean IsRememberPassword { get; set; }

        // used to create new ZalviRex user in case of other Source level registration
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string UserName { get; set; }

        public string SourceType { get; set; }
        
        public string CurrentBrowserName { get; set; }

        public string CurrentDevice { get; set; }

        /// <summary>
        /// Holds the token from the other source when SourceType marks a registration that does not
        /// come through ZalviRex.
        /// </summary>
        public string AccessToken { get; set; }

        public string OperatingSystem { get; set; }

        public string UpdateTrustToken { get; set; }

        public string IP_Address { get; set; }

        public string Browser { get; set; }
    }

    public class UserActivityLog
    {
        public string UserId { get; set; }

        /// <summary>
        /// Both times are strings, so nothing here checks that sign-out comes after sign-in.
        /// </summary>
        public string LoggedInDateTime { get; set; }

        public string LoggedOutDateTime { get; set; }

        public string Device { get; set; }

        public string Comments { get; set; }

        public string IP_Address { get; set; }

        public string Browser { get; set; }
           
    }

    public class UserRoles
    {
        /// <summary>
        /// RoleValue and RoleText are both strings and have no link here to the RoleId and
        /// RoleDescription of Roles.
        /// </summary>
        public string RoleValue { get; set; }

        public string RoleText { get; set; }
    }
}
