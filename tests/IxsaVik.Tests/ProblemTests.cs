/*
 * Opens the problem list through the launcher while the server refuses its licence: the list stays
 * empty before and after searches and when reopened from My.
 */
using Xunit;

namespace IxsaVik.Tests
{
    /// <summary>The problem list behind its licence check.</summary>
    public class ProblemTests
    {
        [Fact]
        public void ProblemList_LicenceRefused_ListsNothingOnSearchEither()
        {
            using var server = new Server();
            var s = Phone.Screens(new Phone(server.Url).Run(new[] { "tap 讨论", "type 关键字 打印 a.b", "search 关键字", "search 关键字", "back", "tap btmIsMe", "tap 讨论" }, Phone.LogIn("zhangsan", "zs123456")));
            foreach (var i in new[] { 6, 8, 9, 12 })
            {
                // Each checked screen is only its echoed command, the page header and the search
                // bar. The command is replaced by x so that ^\S+ matches that first line.
                Assert.Matches(@"^\S+\n== ProblemPage: 问题讨论\n      <[^\n]*\|关键字>\n\n$", s[i].Replace("tap 讨论", "x").Replace("search 关键字", "x"));
            }
            Assert.Contains("<打印 a.b|关键字>", s[9]);
            // The server reports HasProblem false for this user, which is the refused licence the
            // test relies on.
            Assert.Contains("\"HasProblem\":false", server.Get("1001", "u-zhang", "WorkflowHome/SearchWorks?worktype=wxddwcl&keywords=&includeStr=problem"));
        }
    }
}
