/*
 * Reads and writes user records for sign-in, registration, logout, password change, preset
 * assignment and activity history by passing named parameters to stored procedures through
 * CommonDL. Each method builds a Dictionary<object, object> whose keys are the procedure's
 * parameter names. The lookups by trust token and by user id share GetUserInfoByTrustTokenORUserId
 * and differ only in the parameter they supply. Registration goes through
 * SetUserInfoDataInDictonary, which both SetUserInfo and SetUserInfoForOtherSource call before
 * running SetUserInfo. Most methods turn any exception into null or false. GetListOfUsers,
 * GetListOfUserActivity and CheckUser have no handler of their own.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using ZalviRex.Project.Contracts.DataAccess;
using ZalviRex.Project.Objects;
using ZalviRex.Project.Contracts.Bussiness;
using System.Configuration;
using Zalvirex.Project.DataLayer;

namespace ZalviRex.Project.DataLayer
{
    public class HiiNDL : IHiiNDL, IBaseBL
    {
        #region Public

        /// <summary>
        /// Looks the user up by id and copies the first row's UserId into a SessionDTO marked
        /// Success. A null DataSet, which is what GetUserByUserId returns on error, or zero rows
        /// yields only ReturnCode Failure with UserId unset. A DataSet with no tables would throw
        /// here.
        /// </summary>
        public SessionDTO CheckUser(String strUserId)
        {
            DataSet dsUser = GetUserByUserId(strUserId);
            if (dsUser != null && dsUser.Tables[0].Rows.Count > 0)
            {
                return new SessionDTO { UserId = dsUser.Tables[0].Rows[0]["UserId"].ToString(), ReturnCode = Convert.ToInt32(ReturnCode.Success) };
            }
            return new SessionDTO { ReturnCode = Convert.ToInt32(ReturnCode.Failure) };
        }

        /// <summary>
        /// Resolves a trust token to the first row's user id. No match, a null DataSet and any
        /// exception all give null, so a failed query and an unknown token look the same to
        /// callers.
        /// </summary>
        public string IsAuthrised(string trustToken)
        {
            try
            {
                Dictionary<object, object> dictionaryParameters = new Dictionary<object, object> { { "@TrustToken", trustToken } };
                DataSet dsUserDetails = CommonDL.ExecuteDataSet("GetUserInfoByTrustTokenORUserId", dictionaryParameters);
                if (null != dsUserDetails)
                {
                    if (dsUserDetails.Tables[0].Rows.Count > 0)
                    {
                        // DataRow column lookup ignores case when no two columns differ only by
                        // case, so "userid" also matches a column named UserId.
                        return dsUserDetails.Tables[0].Rows[0]["userid"].ToString();
                    }
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// User   
        /// </summary>
        /// <param name="strTrustToken"></param>
        public DataSet GetUserDataByTrustToken(string strTrustToken)
        {
            try
            {
                // Uses the same procedure and parameter as IsAuthrised but returns the whole
                // DataSet so every column can be read; any error becomes null.
                Dictionary<object, object> dictionaryParameters = new Dictionary<object, object> { { "@TrustToken", strTrustToken } };
                return CommonDL.ExecuteDataSet("GetUserInfoByTrustTokenORUserId", dictionaryParameters);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// To Set User Infrmation
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public Dictionary<object, object> SetUserInfoDataInDictonary(User obj)
        {
            // Any exception while reading the User, such as a null obj, makes this return null.
            // SetUserInfo and SetUserInfoForOtherSource pass that null on, CommonDL's foreach
            // throws, and their handlers turn it into false or null.
            try
            {
                // Each call puts a fresh GUID string in @TrustToken and local DateTime.Now in all
                // three date parameters. The approval flags send "YES" only when exactly true, so
                // false or null send "NO". @Status is "A" for a null, empty or "A" Status and "B"
                // otherwise; for example, "X" gives "B". @Environment is null if that app setting
                // is missing.
                Dictionary<object, object> dictionaryParameters = new Dictionary<object, object> { { "@UserType", obj.UserType }, 
                    { "@Title", obj.Title }, 
                    { "@FirstName", obj.FirstName }, 
                    { "@LastName", obj.LastName },
                    { "@TrustToken", Guid.NewGuid().ToString() },  
                    { "@Address", obj.Address },
                    { "@City", obj.City },
                    { "@ZipCode", obj.Zipcode},
                    { "@country", obj.Country},
                    { "@Phone", obj.Phone},
                    { "@Email", obj.EmailId}, 
                    { "@Password", obj.Password},
                    { "@Registration_Date", System.DateTime.Now},
                    { "@IS_Approved", (obj.IS_Approved == true ? "YES" : "NO") },
                    { "@ZalviRex_Approved",  (obj.ZalviRex_Approved == true ? "YES" : "NO")}, 
                    { "@IS_Role", obj.IS_Role},
                    { "@ZalviRex_Role", obj.ZalviRex_Role},
                    { "@Remarks", obj.Remarks},
                    { "@No_Projects", obj.No_Projects},
                    { "@PreSetRooms_Assigned", obj.GrantedPreset}, 
                    { "@Last_Sign_in", System.DateTime.Now},
                    { "@Last_Sign_out", System.DateTime.Now},
                    { "@IP_Address", obj.IP_Address},
                    { "@Browser", obj.CurrentBrowserName},
                    { "@Device", obj.CurrentDevice}, 
                    { "@Log_details", "loginfo"},
                    { "@HintQuestion", obj.HintQuestion},
                    { "@HintAnswer", obj.HintAnswer}, 
                    { "@Gender", obj.Gender},
                    { "@Address2", obj.Address2},
                    { "@State", obj.State},
                    { "@Mobile", obj.Mobile},
                    { "@AlternateEmail", obj.AlternateEmail},
                    {"@UserId", obj.UserID},
                    { "@UserName", obj.UserName},
                    { "@SourceType", obj.SourceType},
                    {"@Status",  string.IsNullOrEmpty(obj.Status) || obj.Status.Equals("A")? "A" : "B"},
                    {"@Environment", ConfigurationManager.AppSettings["ZalviRexEnvironment"]}
                };

                return dictionaryParameters;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// To Set User Infrmation
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public DataSet SetUserInfoForOtherSource(User obj)
        {
            try
            {
                // Runs the same SetUserInfo procedure as SetUserInfo but returns the full DataSet
                // instead of one scalar, with null on any error.
                Dictionary<object, object> dictionaryParameters = SetUserInfoDataInDictonary(obj);
                return CommonDL.ExecuteDataSet("SetUserInfo", dictionaryParameters);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// To Set User Infrmation
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool SetUserInfo(User obj)
        {
            try
            {
                Dictionary<object, object> dictionaryParameters = SetUserInfoDataInDictonary(obj);
                // Any positive scalar except 3 gives true, so 1 or 2 return true. A value of 3, 0,
                // a negative value or no row (converted to 0) returns false.
                int iRowInserted = CommonDL.ExecuteScalar("SetUserInfo", dictionaryParameters);
                if (iRowInserted > 0 && iRowInserted != 3)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Get List of users
        /// </summary>
        /// <returns></returns>
        public DataSet GetListOfUsers()
        {
            // Sends only @Environment, none of the sign-in values that GetUserDetails passes to
            // the same procedure. Errors reach the caller.
            Dictionary<object, object> dictionaryParameters = new Dictionary<object, object> { { "@Environment", ConfigurationManager.AppSettings["ZalviRexEnvironment"] } };

            return CommonDL.ExecuteDataSet("GetUserInfoByEmailAndPwd", dictionaryParameters);
        }

        /// <summary>
        /// GetUserByUserId
        /// </summary>
        /// <returns></returns>
        public DataSet GetUserByUserId(string strUserId)
        {
            try
            {
                // Uses the token-lookup procedure keyed by @UserId instead of @TrustToken.
                // CheckUser relies on the null this returns on error.
                Dictionary<object, object> dictionaryParameters = new Dictionary<object, object> { { "@UserId", strUserId } };

                return CommonDL.ExecuteDataSet("GetUserInfoByTrustTokenORUserId", dictionaryParameters);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// GetUserDetails
        /// </summary>
        /// <returns></returns>
        public DataSet GetUserDetails(string strUserId, SignIn objSignIn, string strEnvironment)
        {
            try
            {

                // A null objSignIn throws while this dictionary is built, and the handler then
                // returns null.
                Dictionary<object, object> dictionaryParameters = new Dictionary<object, object> { { "@UserID", strUserId }, 
                                                                                                   { "@Email", objSignIn.EmailId },
                                                                                                   { "@Password", objSignIn.Password}, 
                                                                                                   { "@SourceType", objSignIn.SourceType},
                                                                                                   { "@Environment", strEnvironment},
                                                                                                   { "@OperatingSystem", objSignIn.OperatingSystem},
                                                                                                   { "@UpdateTrustToken", objSignIn.UpdateTrustToken},
                                                                                                   { "@IP_Address", objSignIn.IP_Address},
                                                                                                   { "@Browser", objSignIn.CurrentBrowserName}
                                                                                                   
                                                                                                 };

                return CommonDL.ExecuteDataSet("GetUserInfoByEmailAndPwd", dictionaryParameters);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// To Add Preset Design
        /// </summary>
        /// <param name="objPreset"></param>
        /// <returns>DataSet</returns>
        public DataSet PresetDesignDetails(Preset objPreset)
        {
            try
            {
                // The preset's user id, category, preset and room values are passed unchanged;
                // errors yield null.
                Dictionary<object, object> dictionaryParameters = new Dictionary<object, object>
                                                                { { "@UserId", objPreset.UserId },
                                                                  {"@GrantedCategory", objPreset.GrantedCategory},
                                                                  {"@GrantedPreset", objPreset.GrantedPreset},
                                                                  {"@PresetRoomsAssigned" , objPreset.PresetRoomsAssigned}
                                                                 };

                return CommonDL.ExecuteDataSet("PresetDesignDetails", dictionaryParameters);
                
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// to Get Details for ForgotPassword
        /// </summary>
        /// <param name="objUserProfile"></param>
        /// <returns>returns a dataset with the result of the stored procedure</returns>
        public DataSet GetForgotPasswordDetails(User objUserProfile)
        {
            try
            {
                // Only the email is sent. Any exception, including one from a null objUserProfile,
                // gives null.
                Dictionary<object, object> dictionaryParameters = new Dictionary<object, object> { { "@Email", objUserProfile.EmailId } };
                return CommonDL.ExecuteDataSet("VerifyZalviRexUserExists", dictionaryParameters);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// To LogOut
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public bool LogOut(User user)
        {
            try
            {
                // Each value is trimmed, so " abc " becomes "abc", while a null field stays null
                // instead of throwing.
                Dictionary<object, object> dictionaryParameters = new Dictionary<object, object> { 
                    { "@Email", user.EmailId != null ? user.EmailId.Trim() : null }, 
                    { "@Password", user.Password != null ? user.Password.Trim() : null }, 
                    { "@UserActivityLogId", user.UserActivityLogId != null ? user.UserActivityLogId.Trim() : null },
                    { "@UserId", user.UserID != null ? user.UserID.Trim() : null }
                };

                int iRowInserted = CommonDL.ExecuteNonQuery("UpdateLastSignOut", dictionaryParameters);
                // A positive count or -1 (counts suppressed) means success; 0 or any other
                // negative value gives false.
                if (iRowInserted > 0 || iRowInserted == -1)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// GetListOfUserActivity
        /// </summary>
        /// <param name="strUserId"></param>
        /// <returns></returns>
        public DataSet GetListOfUserActivity(string strUserId)
        {
            // There is no handler here, so errors from CommonDL or configuration reach the caller.
            Dictionary<object, object> dictionaryParameters = new Dictionary<object, object> { { "@UserId", strUserId }}; 

            return CommonDL.ExecuteDataSet("GetUserActivityLog", dictionaryParameters);
        }

        public bool ChangePassword(User objuser)
        {
            try
            {
                // Both passwords are trimmed without a null check, so a missing value throws and
                // the handler returns false. UserID is sent untrimmed.
                Dictionary<object, object> dictionaryParameters = new Dictionary<object, object> {
                   { "@UserID", objuser.UserID },
                   { "@Password", objuser.OldPassword.Trim()},
                   { "@NewPassword", objuser.NewPassword.Trim()}
                };


                // The scalar must be positive for true; 0, a negative value or no row gives false.
                int iRowInserted = CommonDL.ExecuteScalar("SetChangePassword", dictionaryParameters);
                if (iRowInserted > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

    #endregion
    }
}
