namespace Zalvirex.Project.BusinessLayer
{
    using System;
    using System.Configuration;
    using System.Data;
    using ZalviRex.Project.DataLayer;
    using ZalviRex.Project.Common;
    using ZalviRex.Project.Objects;

    /// <summary>
    /// Summary description for UserBL
    /// </summary>
    public class UserBL
    {

        /// <summary>
        /// Check User is Authorised or not
        /// </summary>
        /// <returns></returns>
        public string IsAuthrised(string trustToken)
        {
            // Any exception from the data layer turns into null, so callers cannot tell a failure
            // from a null result.
            try
            {
                UserDL objUserDL = new UserDL();
                return objUserDL.IsAuthrised(trustToken);
            }
            catch (Exception)
            {
                return null;                
            }
        }


        /// <summary>
        /// Returns null when nothing is found or on any error. The environment name comes from the
        /// ZalviRexEnvironment app setting.
        /// </summary>
        public User GetUserDetails(string strUserId, SignIn objSignIn)
        {
            DataSet dsUser = null;
            try
            {
                HiiNDL objHiiNDL = new HiiNDL();
                User objUser = null;
                dsUser = objHiiNDL.GetUserDetails(strUserId, objSignIn, ConfigurationManager.AppSettings["ZalviRexEnvironment"]);

                // Checking the row count first keeps PopulateUserInfo from reading a missing row.
                if (dsUser != null && dsUser.Tables[0].Rows.Count > 0)
                {
                    objUser = CommonBL.PopulateUserInfo(dsUser);
                }
                return objUser;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
