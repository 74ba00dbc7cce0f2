/*
 * Declares a contract that extends IBaseBL. Its lookups for users, presets, password recovery and
 * user activity hand back untyped System.Data.DataSet results. SetUserInfo, LogOut and
 * ChangePassword report only a bool.
 */
using ZalviRex.Project.Objects;

namespace ZalviRex.Project.Contracts.DataAccess
{
    public interface IHiiNDL : Bussiness.IBaseBL
    {
        SessionDTO CheckUser(string strUserId);
        string IsAuthrised(string trustToken);
        System.Data.DataSet GetUserDataByTrustToken(string strTrustToken);
        bool SetUserInfo(User obj);
        System.Data.DataSet GetUserByUserId(string strUserId);
        System.Data.DataSet GetListOfUsers();
        System.Data.DataSet PresetDesignDetails(Preset objPreset);
        System.Data.DataSet GetForgotPasswordDetails(User objUserProfile);
        /// <summary>
        /// Unlike the other lookups, this one also takes an environment string alongside the user
        /// id and sign-in data.
        /// </summary>
        System.Data.DataSet GetUserDetails(string strUserId, SignIn objSignIn, string strEnvironment);
        System.Data.DataSet SetUserInfoForOtherSource(User objUserProfile);
        bool LogOut(User user);
        System.Data.DataSet GetListOfUserActivity(string strUserId);
        bool ChangePassword(User objuser);
    }
}
