/*
 * Turns DataSets returned by the injected IHiiNDL into session, user, preset and project objects,
 * and sends sign-up and forgot-password emails built from HTML templates. The data methods call
 * objHiiNDL, read the first table of the result by column name and fill a DTO. Most public methods
 * catch every exception and return null or false instead of throwing. The session builders share
 * ConvertMinutesToMilliseconds and a timestamp derived from JSON. Email bodies are read from
 * ~/Static through HttpContext.Current, so those paths need a live HTTP request, and every setting
 * read here comes from ConfigurationManager.AppSettings.
 */
using ZalviRex.Project.Common;
using ZalviRex.Project.Contracts;
using ZalviRex.Project.Contracts.DataAccess;
using ZalviRex.Project.Objects;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using Zalvirex.Project.BusinessLayer;
using System.IO;
using System.Web;
using ZalviRex.Project.Contracts.Bussiness;

namespace ZalviRex.Project.BusinessLayer
{
    /// <summary>
    /// Business Logic Layer
    /// </summary>    
    public class ZalvirexBL : IZalvirexBL, IBaseBL
    {
        /// <summary>
        /// Data-access dependency, set once in the constructor and shared by every data method. A
        /// null injection only shows up when a method first uses it.
        /// </summary>
        private readonly IHiiNDL objHiiNDL;

        // Constructor
        public ZalvirexBL(IHiiNDL _zalvirexDL)
        {
            objHiiNDL = _zalvirexDL; 
        }

        /// <summary>
        /// Checks whether the user is an existing ZalviRex User
        /// </summary>
        /// <returns name="SessionDTO">Session Details of the User</returns>
        public SessionDTO CheckUser(string strUserId)
        {          
            // Passes straight through with no try/catch, unlike most methods here, so data-layer
            // exceptions reach the caller.
            return objHiiNDL.CheckUser(strUserId);
        }

        /// <summary>
        /// Builds a session from the trust token alone. The token becomes both BearerToken and
        /// Token, and CustomData and Provider are fixed to "0". The result stays null when the
        /// DataSet is null or its first table has no rows. Any exception, including one from a
        /// DataSet with no tables, also yields null.
        /// </summary>
        public SessionDTO GetUserDataByTrustToken(string strTrustToken)
        {          
            SessionDTO objSessionDTO = null;
            try
            {

                DataSet objDS = objHiiNDL.GetUserDataByTrustToken(strTrustToken);
                if (objDS != null && objDS.Tables[0].Rows.Count > 0)
                {
                    DataTable objDT = objDS.Tables[0];
                    objSessionDTO = new SessionDTO();
                    objSessionDTO.BearerToken = strTrustToken;
                    objSessionDTO.CustomData = "0";
                    objSessionDTO.ReturnCode = Convert.ToInt32(ReturnCode.Success);
                    // Newtonsoft's Microsoft date format writes DateTime.Now as a JSON string with
                    // escaped slashes and surrounding quotes. The two Replace calls below strip
                    // the backslashes and quotes, leaving the bare /Date(...)/ form.
                    var settings = new JsonSerializerSettings
                    {
                        DateFormatHandling = Newtonsoft.Json.DateFormatHandling.MicrosoftDateFormat,
                        Formatting = Newtonsoft.Json.Formatting.None
                    };
                    objSessionDTO.TimeStamp = JsonConvert.SerializeObject(DateTime.Now, settings);
                    objSessionDTO.TimeStamp = objSessionDTO.TimeStamp.Replace("\\", string.Empty);
                    objSessionDTO.TimeStamp = objSessionDTO.TimeStamp.Replace("\"", string.Empty);
                    // 1440 minutes is one day: 1440 × 60,000 = 86,400,000 ms, stored as the string
                    // "86400000".
                    objSessionDTO.TokenExpiration = ConvertMinutesToMilliseconds(1440);
                    objSessionDTO.UserId = objDT.Rows[0]["UserId"].ToString();
                    objSessionDTO.Provider = "0";
                    objSessionDTO.ErrorMessage = "Success";
                    objSessionDTO.Token = strTrustToken;
                    // Only a RoleDescription of exactly "USER" (case-sensitive) gives an empty
                    // role array. Any other value, including the empty string a DBNull column
                    // turns into, becomes the single role.
                    string[] strRoles = (objDT.Rows[0]["RoleDescription"].ToString() == "USER") ? new string[]
                    {
                    } : new string[]
                    {
                        objDT.Rows[0]["RoleDescription"].ToString()
                    };
                    objSessionDTO.Roles = strRoles;
                }
                return objSessionDTO;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Saves the profile through the data layer. Only for a new user whose save succeeded, it
        /// then sends two emails: the user template and then the admin template.
        /// </summary>
        public Boolean SetUserInfo(User objUserProfile)
        {
            Boolean blnIsSuccess = false;

            try
            {
                // The emails depend on this result, so a failed save skips them and returns false.
                // An exception while building or sending either email also returns false, even
                // though the data layer already reported success.
                blnIsSuccess = objHiiNDL.SetUserInfo(objUserProfile);

                if (objUserProfile.isNewUser && blnIsSuccess)
                {
                    string strBody = PopulatedSignUpEmailBody(objUserProfile.EmailId, objUserProfile.FirstName + " " + objUserProfile.LastName);
                    // Both sends go to the new user's address with the same subject, sender and
                    // host settings. They differ only in the body and in the final boolean
                    // argument.
                    CommonBL.SendEmail(objUserProfile.EmailId, ConfigurationManager.AppSettings["SignUpSubject"], strBody, ConfigurationManager.AppSettings["FromEmail"], ConfigurationManager.AppSettings["FromName"], ConfigurationManager.AppSettings["Host"], "defaultemail", null, true, false);

                    strBody = PopulatedSignUpEmailBodyForAdmin(objUserProfile.EmailId, objUserProfile.FirstName + " " + objUserProfile.LastName);
                    CommonBL.SendEmail(objUserProfile.EmailId, ConfigurationManager.AppSettings["SignUpSubject"], strBody, ConfigurationManager.AppSettings["FromEmail"], ConfigurationManager.AppSettings["FromName"], ConfigurationManager.AppSettings["Host"], "defaultemail", null, true, true);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return blnIsSuccess;
        }

        /// <summary>
        /// Send Email for Admin - On Signup
        /// </summary>
        /// <param name="toEmailId"></param>
        /// <param name="UserName"></param>
        /// <returns></returns>        
        public string PopulatedSignUpEmailBodyForAdmin(string toEmailId, string UserName)
        {
            // Loads AdminSignUpEmail.html and substitutes every {Email} and {UserName}. A
            // placeholder missing from the template is left alone, and a null value makes Replace
            // remove the placeholder.
            string strBody = String.Empty;
            // MapPath resolves the app-relative path against the current request, so
            // HttpContext.Current must be non-null. The using block closes the file before the
            // placeholders are replaced.
            using (StreamReader reader = new StreamReader(HttpContext.Current.Server.MapPath("~/Static/AdminSignUpEmail.html")))
            {
                strBody = reader.ReadToEnd();
            }
            strBody = strBody.Replace("{Email}", toEmailId);
            strBody = strBody.Replace("{UserName}", UserName);
            return strBody;
        }
        

        /// <summary>
        /// Send Email - On Signup
        /// </summary>
        /// <param name="toEmailId"></param>
        /// <param name="UserName"></param>
        /// <returns></returns>        
        public string PopulatedSignUpEmailBody(string toEmailId, string UserName)
        {
            // Same template pattern as the admin body, but it reads SignUpEmail.html and fills
            // only {UserName}.
            string strBody = String.Empty;
            using (StreamReader reader = new StreamReader(HttpContext.Current.Server.MapPath("~/Static/SignUpEmail.html")))
            {
                strBody = reader.ReadToEnd();
            }
            strBody = strBody.Replace("{UserName}", UserName);
            return strBody;
        }

        /// <summary>
        /// Looks up the user by id and builds the same session shape as GetUserDataByTrustToken.
        /// The differences are that BearerToken and Token come from the row's TrustToken column and
        /// that the caller's state goes into CustomData. Provider is still fixed to "0". It returns
        /// null when there are no rows or on any exception.
        /// </summary>
        public SessionDTO GetUserByUserId(string strUserId, string state, string provider, string redirect, string key)
        {
            SessionDTO objSessionDTO = null;
            try
            {
                DataSet objDS = objHiiNDL.GetUserByUserId(strUserId);
                if (objDS != null && objDS.Tables[0].Rows.Count > 0)
                {
                    DataTable objDT = objDS.Tables[0];
                    objSessionDTO = new SessionDTO();
                    objSessionDTO.BearerToken = objDT.Rows[0]["TrustToken"].ToString();
                    objSessionDTO.CustomData = state;
                    objSessionDTO.ReturnCode = Convert.ToInt32(ReturnCode.Success);
                    var settings = new JsonSerializerSettings
                    {
                        DateFormatHandling = Newtonsoft.Json.DateFormatHandling.MicrosoftDateFormat,
                        Formatting = Newtonsoft.Json.Formatting.None
                    };
                    objSessionDTO.TimeStamp = JsonConvert.SerializeObject(DateTime.Now, settings);
                    objSessionDTO.TimeStamp = objSessionDTO.TimeStamp.Replace("\\", string.Empty);
                    objSessionDTO.TimeStamp = objSessionDTO.TimeStamp.Replace("\"", string.Empty);
                    objSessionDTO.TokenExpiration = ConvertMinutesToMilliseconds(1440);
                    objSessionDTO.UserId = objDT.Rows[0]["UserId"].ToString();
                    objSessionDTO.Provider = "0";
                    objSessionDTO.ErrorMessage = "Success";
                    objSessionDTO.Token = objDT.Rows[0]["TrustToken"].ToString();
                    string[] strRoles = (objDT.Rows[0]["RoleDescription"].ToString() == "USER") ? new string[]
                    {
                    } : new string[]
                    {
                        objDT.Rows[0]["RoleDescription"].ToString()
                    };
                    objSessionDTO.Roles = strRoles;
                }
                return objSessionDTO;
            }
            catch (Exception)
            {                
                return null;
            }
        }
        /// <summary>
        /// Converts through TimeSpan and drops any fractional part by cutting the default string at
        /// '.'. For example, 1.5 minutes gives 90000 ms, returned as "90000".
        /// </summary>
        public static string ConvertMinutesToMilliseconds(double minutes)
        {
            double milliseconds = TimeSpan.FromMinutes(minutes).TotalMilliseconds;
            return milliseconds.ToString().Split('.')[0];
        }

        /// <summary>
        /// Builds a profile DTO from GetUserDetails, called with an empty SignIn and the
        /// ZalviRexEnvironment setting. It returns null on any exception, including a missing
        /// setting, because ToString on a null AppSettings value throws.
        /// </summary>
        public UserProfileDTO GetUserDetailsByUserId(string strUserId)
        {
            DataSet objDS;
            UserProfileDTO objUser = null;
            ProfileProperties objProfile = null;
            try
            {
                SignIn objSignIn = new SignIn();
                objDS = objHiiNDL.GetUserDetails(strUserId, objSignIn, ConfigurationManager.AppSettings["ZalviRexEnvironment"].ToString());
                if (objDS != null && objDS.Tables[0].Rows.Count > 0)
                {
                    DataTable objDT = objDS.Tables[0];

                    // The comparison is exact and case-sensitive text, so an id that differs only
                    // in case or padding leaves the result null.
                    if (objDT.Rows[0]["UserId"].ToString() == strUserId)
                    {
                        objUser = new UserProfileDTO();
                        objUser.Email = objDT.Rows[0]["Email"].ToString();
                        objUser.FullName = objDT.Rows[0]["UserName"].ToString();
                        // IsApproved and IsLockedOut are fixed values here, not read from the row.
                        objUser.IsApproved = true;
                        objUser.IsLockedOut = false;
                        objUser.PasswordQuestion = objDT.Rows[0]["hintQuestion"].ToString();
                        objUser.Picture = "";
                        objUser.ProfileProperties = new List<ProfileProperties>();
                        // Exactly two profile properties are added, in this order:
                        // SelectedCategory with an empty value, then SelectedPreset with the row's
                        // GrantedPreset.
                        objProfile = new ProfileProperties();
                        objProfile.Name = "SelectedCategory";
                        objProfile.Value = "";                       
                        objUser.ProfileProperties.Add(objProfile);
                        objProfile = new ProfileProperties();
                        objProfile.Name = "SelectedPreset";
                        objProfile.Value = (objDT.Rows[0]["GrantedPreset"].ToString());
                        objUser.ProfileProperties.Add(objProfile);
                        objUser.Provider = 0;
                        // "USER" and "COLLABORATOR" map to no roles. Every other RoleDescription,
                        // whatever its text, becomes the single role "Admin".
                        string[] strRoles = (objDT.Rows[0]["RoleDescription"].ToString() == "USER" || objDT.Rows[0]["RoleDescription"].ToString()== "COLLABORATOR") ? new string[]
                        {
                    } : new string[]
                        {
                        "Admin",
                    };
                        objUser.Roles = strRoles;
                        objUser.UserId = objDT.Rows[0]["UserId"].ToString();
                        objUser.UserName = objDT.Rows[0]["UserName"].ToString();
                    }
                }
                return objUser;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Method to get the List of all User Details
        /// </summary>
        /// <returns>List of all User Details</returns>
        /// 
        public List<User> GetListOfUsers()
        {
            // Maps every row of the first table to a User, and a null DataSet gives an empty list.
            // A conversion failure in any row, such as a DBNull No_Projects or an unparsable
            // Registration_Date, discards the whole list and returns null.
            try
            {
                User objUser = null;
                /* to get the Users list from database*/
                DataSet objDSUsers = objHiiNDL.GetListOfUsers();
                List<User> listUsers = new List<User>();
                if (objDSUsers != null)
                {
                    foreach (DataRow item in objDSUsers.Tables[0].Rows)
                    {
                        objUser = new User();
                        objUser.UserID = item["UserID"].ToString();
                        objUser.UserName = item["UserName"].ToString();
                        objUser.EmailId = item["email"].ToString();
                        // The stored text is parsed with the current culture and re-emitted as
                        // dd-MM-yyyy, whatever format the database used.
                        DateTime reg = Convert.ToDateTime(item["Registration_Date"].ToString());
                        objUser.Registration_Date = reg.ToString("dd-MM-yyyy");
                        // Only the exact text "YES" counts as approved. "Yes", "1" or an empty
                        // value give false.
                        objUser.IS_Approved = (item["IS_Approved"].ToString() == "YES") ? true : false;
                        objUser.ZalviRex_Approved = (item["ZalviRex_Approved"].ToString() == "YES") ? true : false;
                        // Both role fields are filled from the same RoleDescription column.
                        objUser.IS_Role = item["RoleDescription"].ToString();
                        objUser.ZalviRex_Role = item["RoleDescription"].ToString();
                        objUser.City = item["City"].ToString();
                        objUser.Phone = item["Phone"].ToString();
                        objUser.Mobile = item["Mobile"].ToString();
                        objUser.LastSignIn = item["last_sign_in"].ToString();
                        objUser.LastSignOut = item["last_sign_out"].ToString();
                        objUser.IP_Address = item["IP_Address"].ToString();
                        objUser.PresetRoomsAssigned = item["presetRooms_Assigned"].ToString();
                        objUser.UserType = item["UserType"].ToString();
                        objUser.No_Projects = Convert.ToInt32(item["No_Projects"]);
                        objUser.IsCurrently_LoggedIn = item["IsCurrently_LoggedIn"].ToString();
                        objUser.Logged_in7Days = item["Logged_in7Days"].ToString();
                        objUser.Logged_in15Days = item["Logged_in15Days"].ToString();
                        objUser.Logged_in30Days = item["Logged_in30Days"].ToString();
                                               
                        listUsers.Add(objUser);
                    }
                    // The second table's role list is attached only to the last User built in the
                    // loop. This happens only when the first table had rows, because objUser is
                    // still null otherwise.
                    if (objUser != null && objDSUsers.Tables.Count > 1 && objDSUsers.Tables[1].Rows.Count > 0)
                    {
                        objUser.userRoles = objDSUsers.Tables[1].AsEnumerable().Select(x => new UserRoles
                        {
                            RoleValue = x["RoleValue"].ToString(),
                            RoleText = x["RoleText"].ToString()
                        }).ToList();
                    }
                }
                return listUsers;
            }
            catch (Exception)
            {                
                return null;
            }
        }

        /// <summary>
        /// Method to get User Details
        /// </summary>
        /// <param name="strUserId">UserId</param>
        /// <returns>List of all User Profile Info</returns>
        /// 
        public User GetUserDetails(string strUserId, SignIn objSignIn)
        {
            // Resolves a signed-in user. When the data layer finds no row and the sign-in came
            // from Google or Facebook, a User is built from the SignIn data and registered through
            // SetUserInfoForOtherSource, whose DataSet then replaces the empty one. Any other
            // source with no row returns null. A null DataSet from the first call throws on Tables
            // and is caught, which also gives null.
            DataSet objDS = null;
            try
            {
                User objUser = null;
                objDS = objHiiNDL.GetUserDetails(strUserId, objSignIn, ConfigurationManager.AppSettings["ZalviRexEnvironment"]);

                #region For Social Login Users
                if (objDS.Tables[0].Rows.Count == 0)
                {
                    if (objSignIn.SourceType == "Google" || objSignIn.SourceType == "Facebook")
                    {
                        objUser = new User();
                        objUser.EmailId = objSignIn.EmailId;
                        objUser.FirstName = objSignIn.FirstName;
                        objUser.LastName = objSignIn.LastName;
                        objUser.UserName = objSignIn.UserName;
                        objUser.SourceType = objSignIn.SourceType;
                        objUser.IP_Address = objSignIn.IP_Address;
                        objUser.CurrentBrowserName = objSignIn.CurrentBrowserName;
                        objUser.CurrentDevice = objSignIn.CurrentDevice;
                        // Social sign-ins are marked with the approved constant before
                        // registration.
                        objUser.LogInValidationInfo = ZalvirexConstants.ZalvirexApproved;

                        // This returns null when registration throws; the check below then skips
                        // population, and the method returns null.
                        objDS = SetUserInfoForOtherSource(objUser);
                    }
                }
                #endregion For Social Login Users

                #region Populate User Info for Browser Login Users + Social Login Users
                if (objDS != null && objDS.Tables[0].Rows.Count > 0)
                {
                    objUser = CommonBL.PopulateUserInfo(objDS);
                    // For a social login, the ZalviRexVerifiedUser flag on the populated user
                    // decides whether IsOtherSourceRegistredUser is set. Browser logins never get
                    // the flag here.
                    if (objSignIn.SourceType == "Google" || objSignIn.SourceType == "Facebook")
                    {
                        if (objUser.ZalviRexVerifiedUser)
                        {
                            objUser.IsOtherSourceRegistredUser = true;
                        }
                    }
                }
                #endregion Populate User Info for Browser Login Users + Social Login Users

                return objUser;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Method to set/reset User Profile Details only for Social Login for Creating/Updating User Profile
        /// </summary>
        /// <param name="objUserProfile">User Object</param>
        /// <returns>Set User Profile Details Object</returns>        
        public DataSet SetUserInfoForOtherSource(User objUserProfile)
        {
            // Turns any data-layer exception into a null DataSet, so callers must check for null
            // as well as for an empty first table.
            try
            {
                return objHiiNDL.SetUserInfoForOtherSource(objUserProfile);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Registers or updates a social-login user and returns the repopulated User. isNewUser is
        /// read first because objUserProfile is reassigned to the PopulateUserInfo result, and the
        /// emails must follow the caller's flag. With a null or empty DataSet the original object
        /// comes back unchanged. Any exception, including one from sending email, returns null.
        /// </summary>
        public User SetAndGetUserInfoForOtherSourceAsObject(User objUserProfile)
        {
            Boolean IsNewUser = false;
            try
            {
                IsNewUser = objUserProfile.isNewUser;
                DataSet objDataSet = SetUserInfoForOtherSource(objUserProfile);
                if (objDataSet != null && objDataSet.Tables[0].Rows.Count > 0)
                {
                    objUserProfile = CommonBL.PopulateUserInfo(objDataSet);
                    if (IsNewUser)
                    {
                        // Same two emails as SetUserInfo, using the email and name from the
                        // repopulated profile.
                        string strBody = PopulatedSignUpEmailBody(objUserProfile.EmailId, objUserProfile.FirstName + " " + objUserProfile.LastName);
                        CommonBL.SendEmail(objUserProfile.EmailId, ConfigurationManager.AppSettings["SignUpSubject"], strBody, ConfigurationManager.AppSettings["FromEmail"], ConfigurationManager.AppSettings["FromName"], ConfigurationManager.AppSettings["Host"], "defaultemail", null, true, false);

                        strBody = PopulatedSignUpEmailBodyForAdmin(objUserProfile.EmailId, objUserProfile.FirstName + " " + objUserProfile.LastName);
                        CommonBL.SendEmail(objUserProfile.EmailId, ConfigurationManager.AppSettings["SignUpSubject"], strBody, ConfigurationManager.AppSettings["FromEmail"], ConfigurationManager.AppSettings["FromName"], ConfigurationManager.AppSettings["Host"], "defaultemail", null, true, true);
                    }
                }
                return objUserProfile;
            }
            catch (Exception)
            {                
                return null;
            }
        }

        /// <summary>
        /// Method to get the Preset Design details of the User
        /// </summary>
        /// <param name="objPreset">Preset Object</param>
        /// <returns>Preset Object</returns>
        public Preset PresetDesignDetails(Preset objPreset)
        {
            // Fills the passed Preset in place from the first row and returns the same instance.
            // With no rows it comes back unchanged, and on an exception the method returns null.
            try
            {
                DataSet objDS = objHiiNDL.PresetDesignDetails(objPreset);
                if (objDS != null && objDS.Tables[0].Rows.Count > 0)
                {
                    // A trailing comma is appended, so a stored "3,5" becomes "3,5," and an empty
                    // value becomes ",".
                    objPreset.GrantedCategory = objDS.Tables[0].Rows[0]["GrantedCategory"].ToString() + ",";
                    objPreset.GrantedPreset = objDS.Tables[0].Rows[0]["GrantedPreset"].ToString();
                    objPreset.UserName = objDS.Tables[0].Rows[0]["UserName"].ToString();
                    objPreset.ZalvirexRoleDescription = objDS.Tables[0].Rows[0]["RoleDescription"].ToString();
                }
                return objPreset;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Method to get the user password data and send it by email
        /// </summary>
        /// <param name="objUserProfile">User Object</param>
        /// <returns>Boolean</returns>
        public Boolean GetForgotPasswordDetails(User objUserProfile)
        {
            // Sends the stored password only when the caller gave a non-null EmailId, the data
            // layer returned a row, and that row's Password is non-empty. The result is then
            // SendEmail's return value; otherwise it is false.
            Boolean status = false;
            try
            {
                // A null EmailId returns false without calling the data layer, but an empty string
                // still goes through.
                if (objUserProfile.EmailId != null)
                {
                    User objUser = null;
                    DataSet objDS = objHiiNDL.GetForgotPasswordDetails(objUserProfile);
                    if (objDS != null && objDS.Tables[0].Rows.Count > 0)
                    {
                        objUser = new User();
                        objUser.EmailId = objDS.Tables[0].Rows[0]["email"].ToString();
                        objUser.Password = objDS.Tables[0].Rows[0]["Password"].ToString();
                        objUser.UserName = objDS.Tables[0].Rows[0]["UserName"].ToString();
                        if (!string.IsNullOrEmpty(objUser.Password))
                        {
                            string strBody = PopulatedForgotPasswordBody(objUser.EmailId, objUser.Password, objUser.UserName);
                            // The mail goes to the address the caller supplied, while the template
                            // is filled with the email read from the database.
                            status = CommonBL.SendEmail(objUserProfile.EmailId, ConfigurationManager.AppSettings["Subject"], strBody, ConfigurationManager.AppSettings["FromEmail"], ConfigurationManager.AppSettings["FromName"], ConfigurationManager.AppSettings["Host"], "defaultemail", null, true, false);
                        }
                    }
                }
                return status;
            }
            catch (Exception)
            {                
                return false;
            }
        }

        /// <summary>
        /// Send Email - On Forgot Password - For Normal User and Collaborator
        /// </summary>
        /// <param name="toEmailId"></param>
        /// <param name="Password"></param>
        /// <param name="UserName"></param>
        /// <returns></returns>        
        public string PopulatedForgotPasswordBody(string toEmailId, string Password, string UserName)
        {
            // Loads ForgotPassword.html and replaces {Email}, {Password} and {UserName}. Like the
            // other template readers, it needs HttpContext.Current.
            string strBody = String.Empty;
            using (StreamReader reader = new StreamReader(HttpContext.Current.Server.MapPath("~/Static/ForgotPassword.html")))
            {
                strBody = reader.ReadToEnd();
            }
            strBody = strBody.Replace("{Email}", toEmailId);
            strBody = strBody.Replace("{Password}", Password);
            strBody = strBody.Replace("{UserName}", UserName);
            return strBody;
        }

        /// <summary>
        /// Method to get the details of the projects
        /// </summary>
        /// <param name="projects"></param>
        /// <returns>Projects object</returns>
        public Projects ProjectDetails(Projects projects)
        {
            // Enriches projects.listProjects for display and access control. It loads all users
            // once, then, per project, sets access, trims dates, prefixes the image URL, maps
            // IsActive, resolves CreatedBy to a name and fills each manager slot from the
            // collaborators. Projects without access are removed at the end. Any exception,
            // including one from a null listProjects or a DBNull ZalviRex_Role, returns null.
            string domainurl = "";
            try
            {

                // Only the exact text "PROD" selects the ZalviRex image base URL. Anything else,
                // including null, uses the demo URL.
                if (projects.IsRequestedUrl == "PROD")
                {
                    domainurl = System.Configuration.ConfigurationManager.AppSettings["ZalviRex-ISUrl"].ToString();
                }
                else
                {
                    domainurl = System.Configuration.ConfigurationManager.AppSettings["HiiNDEMO-ISUrl"].ToString();
                }

                DataSet dsUsers = objHiiNDL.GetListOfUsers();
                if (dsUsers != null && dsUsers.Tables[0].Rows.Count > 0)
                {
                    // Users are split into role lists by numeric ZalviRex_Role: 2, 3, 4, 7 and 8
                    // feed the five lists below. ToList runs each filter at once, so a role value
                    // that cannot be converted throws here.
                    projects.SalesManagers = dsUsers.Tables[0].AsEnumerable().Where(x => Convert.ToInt32(x["ZalviRex_Role"]) == 2).
                    Select(x => new ZalviRexUsers
                    {
                        UserName = x["UserName"].ToString(),
                        UserId = x["UserId"].ToString()
                    }).ToList();

                    projects.StoreManagers = dsUsers.Tables[0].AsEnumerable().Where(x => Convert.ToInt32(x["ZalviRex_Role"]) == 3).
                     Select(x => new ZalviRexUsers
                     {
                         UserName = x["UserName"].ToString(),
                         UserId = x["UserId"].ToString()
                     }).ToList();

                    projects.StoreEmployees = dsUsers.Tables[0].AsEnumerable().Where(x => Convert.ToInt32(x["ZalviRex_Role"]) == 4).
                    Select(x => new ZalviRexUsers
                    {
                        UserName = x["UserName"].ToString(),
                        UserId = x["UserId"].ToString()
                    }).ToList();

                    projects.CatalogManagers = dsUsers.Tables[0].AsEnumerable().Where(x => Convert.ToInt32(x["ZalviRex_Role"]) == 7).
                   Select(x => new ZalviRexUsers
                   {
                       UserName = x["UserName"].ToString(),
                       UserId = x["UserId"].ToString()
                   }).ToList();

                    projects.PresetManagers = dsUsers.Tables[0].AsEnumerable().Where(x => Convert.ToInt32(x["ZalviRex_Role"]) == 8).
                    Select(x => new ZalviRexUsers
                    {
                        UserName = x["UserName"].ToString(),
                        UserId = x["UserId"].ToString()
                    }).ToList();
                }

                foreach (var item in projects.listProjects)
                {
                    // Access is tested against CreatedBy while it still holds a user id. Further
                    // down, CreatedBy is overwritten with a user name, so this test must stay
                    // first. Role ids "1" and "2" get access to every project.
                    if (item.CreatedBy == projects.LoggedInUserID || projects.UserRoleId == "1" || projects.UserRoleId == "2")
                    {
                        item.IsProjectAccess = true;
                    }
                    if (!string.IsNullOrEmpty(item.CreatedOn))
                    {
                        // Keeps the text before the first space, so a date-time string loses its
                        // time part; a value with no space stays as it is.
                        item.CreatedOn = item.CreatedOn.Split(' ')[0];
                    }
                    if (!string.IsNullOrEmpty(item.ModifiedOn))
                    {
                        item.ModifiedOn = item.ModifiedOn.Split(' ')[0];
                    }

                    // The base URL is prefixed unconditionally, so an empty ImageURL becomes the
                    // bare base URL.
                    item.ImageURL = (domainurl + item.ImageURL);
                    // Only lower-case "true", after trimming, counts as active. Null, "True" or
                    // "1" become "In-Active".
                    if ((item.IsActive ?? string.Empty).Trim() == "true")
                    {
                        item.IsActive = "Active";
                    }
                    else
                    {
                        item.IsActive = "In-Active";
                    }


                    // User lookups run only when the user table loaded; otherwise CreatedBy keeps
                    // its id.
                    if (dsUsers != null && dsUsers.Tables[0].Rows.Count > 0)
                    {
                        // DataTable.Select compares UserID as text. Single quotes in the id are
                        // doubled so they stay inside the filter's string literal, and a null
                        // CreatedBy is matched as an empty string.
                        DataRow drUserCreated = dsUsers.Tables[0].Select("Convert(UserID,System.String)='" + (item.CreatedBy ?? string.Empty).Replace("'", "''") + "'").FirstOrDefault();

                        // An id that matches no user leaves CreatedBy empty.
                        item.CreatedBy = drUserCreated != null ? drUserCreated["UserName"].ToString() : string.Empty;


                    }
                    // The count and the Collaborators list are read separately. A positive count
                    // with a null list throws, and the whole call then returns null.
                    if (item.CollaboratorCount > 0)
                    {
                        foreach (Collaborators collaboratorItem in item.Collaborators)
                        {
                            if (dsUsers != null && dsUsers.Tables[0].Rows.Count > 0)
                            {
                                // Collaborator access is granted only inside this branch, so
                                // collaborators are not checked when user data did not load.
                                if (collaboratorItem.UserId == projects.LoggedInUserID)
                                {
                                    item.IsProjectAccess = true;
                                }
                                string strCollaboratorId = (collaboratorItem.UserId ?? string.Empty).Replace("'", "''");
                                // Each slot is filled by the first collaborator holding that role,
                                // and an incoming non-zero ID is kept. A failed lookup writes "Not
                                // Assigned" and 0, which leaves the slot open for later
                                // collaborators. For example, with collaborator A as store manager
                                // and then B as sales manager, A sets StoreManager and B sets
                                // SalesManager. B's store-manager lookup is skipped because that
                                // ID is already non-zero.
                                if (item.SalesManagerID == 0)
                                {
                                    DataRow drSales = dsUsers.Tables[0].Select("Convert(UserID,System.String)='" + strCollaboratorId + "' AND ZalviRex_Role=2").FirstOrDefault();
                                    {
                                        item.SalesManager = drSales != null ? drSales["UserName"].ToString() : "Not Assigned";
                                        item.SalesManagerID = drSales != null ? Convert.ToInt32(drSales["UserID"]) : 0;
                                    }
                                }

                                if (item.StoreManagerID == 0)
                                {
                                    DataRow drStoreManager = dsUsers.Tables[0].Select("Convert(UserID,System.String)='" + strCollaboratorId + "' AND ZalviRex_Role=3").FirstOrDefault();
                                    {
                                        item.StoreManager = drStoreManager != null ? drStoreManager["UserName"].ToString() : "Not Assigned";
                                        item.StoreManagerID = drStoreManager != null ? Convert.ToInt32(drStoreManager["UserID"]) : 0;
                                    }
                                }

                                if (item.StoreEmployeeID == 0)
                                {
                                    DataRow drStoreEmployee = dsUsers.Tables[0].Select("Convert(UserID,System.String)='" + strCollaboratorId + "' AND ZalviRex_Role=4").FirstOrDefault();
                                    {
                                        item.StoreEmployee = drStoreEmployee != null ? drStoreEmployee["UserName"].ToString() : "Not Assigned";
                                        item.StoreEmployeeID = drStoreEmployee != null ? Convert.ToInt32(drStoreEmployee["UserID"]) : 0;
                                    }
                                }

                                if (item.CatalogManagerID == 0)
                                {
                                    DataRow drCatalogManager = dsUsers.Tables[0].Select("Convert(UserID,System.String)='" + strCollaboratorId + "' AND ZalviRex_Role=7").FirstOrDefault();
                                    {
                                        item.CatalogManager = drCatalogManager != null ? drCatalogManager["UserName"].ToString() : "Not Assigned";
                                        item.CatalogManagerID = drCatalogManager != null ? Convert.ToInt32(drCatalogManager["UserID"]) : 0;
                                    }
                                }

                                if (item.PresetManagerID == 0)
                                {
                                    DataRow drPresetManager = dsUsers.Tables[0].Select("Convert(UserID,System.String)='" + strCollaboratorId + "' AND ZalviRex_Role=8").FirstOrDefault();
                                    {
                                        item.PresetManager = drPresetManager != null ? drPresetManager["UserName"].ToString() : "Not Assigned";
                                        item.PresetManagerID = drPresetManager != null ? Convert.ToInt32(drPresetManager["UserID"]) : 0;
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        // With no collaborators, all five slots are reset, overriding whatever
                        // values the project came in with.
                        item.SalesManager = "Not Assigned";
                        item.SalesManagerID = 0;
                        item.StoreManager = "Not Assigned";
                        item.StoreManagerID = 0;
                        item.StoreEmployee = "Not Assigned";
                        item.StoreEmployeeID = 0;
                        item.CatalogManager = "Not Assigned";
                        item.CatalogManagerID = 0;
                        item.PresetManager = "Not Assigned";
                        item.PresetManagerID = 0;
                    }

                }

                // Drops every project whose IsProjectAccess is false, whether that value was set
                // above or left as it came in.
                projects.listProjects = projects.listProjects.Where(a => a.IsProjectAccess).ToList();
                return projects;
            }
            catch (Exception)
            {               
                return null;
            }
        }

        /// <summary>
        /// Method to log out the user 
        /// </summary>
        /// <param name="user"> User object</param>
        /// <returns>Boolean</returns>
        public Boolean LogOut(User user)
        {
            // Passes through to the data layer and maps any exception to false.
            try
            {
                return objHiiNDL.LogOut(user);
            }
            catch (Exception)
            {                
                return false;
            }
        }

        /// <summary>
        /// Method to get the user activity details
        /// </summary>
        /// <param name="strUserId">UserId</param>
        /// <returns>List of User Activities</returns>
        public List<UserActivityLog> GetListOfUserActivity(string strUserId)
        {
            // Maps each activity row to a UserActivityLog with every field as text. A null DataSet
            // or a missing column throws and is caught, so the method returns null rather than an
            // empty list.
            try
            {
                UserActivityLog objUserActivityLog = null;
                /* to get the user activity list from database*/
                DataSet objDSUserActivity = objHiiNDL.GetListOfUserActivity(strUserId);
                List<UserActivityLog> listUserActivity = new List<UserActivityLog>();
                foreach (DataRow item in objDSUserActivity.Tables[0].Rows)
                {
                    objUserActivityLog = new UserActivityLog();
                    objUserActivityLog.UserId = item["UserId"].ToString();
                    objUserActivityLog.LoggedInDateTime = item["LoggedInDateTime"].ToString();
                    objUserActivityLog.LoggedOutDateTime = item["LoggedOutDateTime"].ToString();
                    objUserActivityLog.Device = item["Device"].ToString();
                    objUserActivityLog.Comments = item["Comments"].ToString();
                    objUserActivityLog.IP_Address = item["IP_Address"].ToString();
                    objUserActivityLog.Browser = item["Browser"].ToString();
                    listUserActivity.Add(objUserActivityLog);
                }
                return listUserActivity;
            }
            catch (Exception)
            {               
                return null;
            }
        }

        /// <summary>
        /// To update the User's Password
        /// </summary>
        /// <param name="objuser">User object</param>
        /// <returns>Boolean</returns>        
        public Boolean ChangePassword(User objuser)
        {
            // Returns the data layer's result, or false if the call throws.
            Boolean result = false;
            try
            {
                result = objHiiNDL.ChangePassword(objuser);
            }
            catch (Exception)
            {
                return false;
            }
            return result;
        }  

    }
}
