/*
 * Resolves a trust token to a user id by calling GetUserInfoByTrustTokenORUserId through CommonDL
 * and reading the userid column of the first returned row, the same steps as HiiNDL.IsAuthrised. A
 * null DataSet, zero rows or any exception all yield null, so unknown tokens and failed queries
 * look alike.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Zalvirex.Project.DataLayer;

namespace ZalviRex.Project.DataLayer 
{
    public class UserDL 
    {
        /// <summary>
        ///  This method to check whether user is authorised or not
        /// </summary>
        /// <param name="trustToken"></param>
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
    }
}
