/*
 * Hands CommonBL.PopulateUserInfo DataSets built in memory, with no database, to pin down how it
 * maps the row of the first table onto a User and an optional second table onto its roles.
 */
using System.Data;
using Xunit;
using Zalvirex.Project.BusinessLayer;

namespace ZalviRex.Tests
{
    public class PopulateUserInfoTests
    {
        private static DataSet UserDataSet(string isApproved, string zalviRexApproved, string mobile, bool withRoles = true)
        {
            DataSet dataSet = new DataSet();
            DataTable user = dataSet.Tables.Add();
            // Columns added by name alone are string columns; cells that are not set below stay
            // DBNull.
            foreach (string column in "UserID UserName FirstName LastName email Password ConfirmPassword HintQuestion HintAnswer Gender Address Address2 City State Country Zipcode Phone Mobile AlternateEmail IS_Role ZalviRex_Role RoleDescription IS_Approved ZalviRex_Approved Remarks SourceType No_Projects Status TrustToken Environment UserActivityLogId UserType IP_Address".Split(' '))
            {
                user.Columns.Add(column);
            }
            DataRow row = user.NewRow();
            row["UserID"] = "7";
            row["email"] = "ann@zalvirex.test";
            row["Mobile"] = mobile;
            row["IS_Approved"] = isApproved;
            row["ZalviRex_Approved"] = zalviRexApproved;
            row["No_Projects"] = "0";
            user.Rows.Add(row);
            // With withRoles false the DataSet has a single table, which tests the case where the
            // role table is absent.
            if (withRoles)
            {
                DataTable roles = dataSet.Tables.Add();
                roles.Columns.Add("RoleValue");
                roles.Columns.Add("RoleText");
                roles.Rows.Add("5", "USER");
            }
            return dataSet;
        }

        [Fact]
        public void OnlyTheExactTextYesApproves()
        {
            // "YES" is expected to approve while "Yes" does not, so the comparison is
            // case-sensitive.
            var user = CommonBL.PopulateUserInfo(UserDataSet("YES", "Yes", "555"));

            Assert.True(user.IS_Approved);
            Assert.False(user.ZalviRex_Approved);
            Assert.Equal("USER", Assert.Single(user.userRoles).RoleText);
        }

        [Fact]
        public void AVerifiedUserHasBothEmailAndMobile()
        {
            Assert.True(CommonBL.PopulateUserInfo(UserDataSet("YES", "YES", "555")).ZalviRexVerifiedUser);
            // An empty Mobile is expected to clear ZalviRexVerifiedUser, even with both approvals
            // set to "YES".
            Assert.False(CommonBL.PopulateUserInfo(UserDataSet("YES", "YES", "")).ZalviRexVerifiedUser);
        }

        [Fact]
        public void WithoutTheRoleTableTheUserHasNoRoles()
        {
            var user = CommonBL.PopulateUserInfo(UserDataSet("YES", "YES", "555", withRoles: false));

            Assert.Equal("7", user.UserID);
            // With no role table, userRoles is expected to stay null rather than become an empty
            // list.
            Assert.Null(user.userRoles);
        }
    }
}
