/*
 * Declares a contract that also extends IBaseBL and exposes user, session, preset, project and
 * activity operations. Its results come back as typed objects and lists such as SessionDTO, User,
 * Preset and Projects, rather than DataSets. Several method names match those on IHiiNDL.
 */
using ZalviRex.Project.Contracts.Bussiness;
using ZalviRex.Project.Objects;
using System.Collections.Generic;

namespace ZalviRex.Project.Contracts
{
    public interface IZalvirexBL : ZalviRex.Project.Contracts.Bussiness.IBaseBL
    {
        /// <summary>
        /// Besides the user id, this overload takes state, provider, redirect and key strings.
        /// </summary>
        SessionDTO GetUserByUserId(string strUserId, string state, string provider, string redirect, string key);
        SessionDTO CheckUser(string strUserId);
        SessionDTO GetUserDataByTrustToken(string strTrustToken);
        bool SetUserInfo(User objUserProfile);
        List<User> GetListOfUsers();
        Preset PresetDesignDetails(Preset objPreset);

        UserProfileDTO GetUserDetailsByUserId(string strUserId);
        bool GetForgotPasswordDetails(User objUserProfile);
        User GetUserDetails(string strUserId, SignIn objSignIn);
        Projects ProjectDetails(Projects projects);
        bool LogOut(User user);
        List<UserActivityLog> GetListOfUserActivity(string strUserId);
        User SetAndGetUserInfoForOtherSourceAsObject(User objUserProfile);
        bool ChangePassword(User userPwd);
    }
}
