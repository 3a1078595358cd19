/*
 * Checks CurrentUser's data-right rules in process, with no server or phone. Each case builds a
 * user through User, which wraps every role id in a RoleInfo with only RoleId set.
 */
using System.Collections.Generic;
using IxsaVik.Entity;
using Xunit;

namespace IxsaVik.Tests
{
    /// <summary>The data-right rules of CurrentUser that the server calls and lists rest on.</summary>
    public class CurrentUserRightsTests
    {
        static CurrentUser User(bool admin, params string[] roleIds)
        {
            var roles = new List<RoleInfo>();
            foreach (var id in roleIds) roles.Add(new RoleInfo { RoleId = id });
            return new CurrentUser { xIsAdmin = admin, xRoles = roles };
        }

        [Fact]
        public void DataRightWhere_AdminHasNoFilter_OthersMatchEachRoleWithQuotesDoubled()
        {
            // An admin gets an empty filter, so nothing is appended to the query. A non-admin gets
            // a clause that accepts rows with a NULL, blank or 'all' right, plus one LIKE per
            // role; the apostrophe in o'k is doubled to o''k so it stays inside its SQL string.
            Assert.Equal("", User(true, "r1").GetDataRightWhere("t"));
            Assert.Equal(" and (t.DF_Right_R IS NULL or TRIM(t.DF_Right_R) = '' or TRIM(t.DF_Right_R) = 'all'"
                + " or t.DF_Right_R like '%r1%' or t.DF_Right_R like '%o''k%')", User(false, "r1", "o'k").GetDataRightWhere("t"));
        }

        [Fact]
        public void DataRightW_OpenNoneAndRoleBranches()
        {
            var user = User(false, "r1");
            // The cases run in this order. An admin passes even "none". Anyone passes "all" and
            // "". A non-admin fails "none". "r0,r1" passes because one listed id is a role of the
            // user, while "r2" fails.
            Assert.True(User(true).HasDataRightW("none"));
            Assert.True(user.HasDataRightW("all"));
            Assert.True(user.HasDataRightW(""));
            Assert.False(user.HasDataRightW("none"));
            Assert.True(user.HasDataRightW("r0,r1"));
            Assert.False(user.HasDataRightW("r2"));
        }
    }
}
