/*
 * Checks the two DataTable queries on the Dapper connection taken from the unit of work.
 * QueryDataTable keeps the column names as written in the SQL and QueryDataTableLower lower-cases
 * them. Both return the single row saved through the config service.
 */
using DBData;
using PriroLin.BaseApplication.Config;
using System.Data;
using System.Linq;
using Xunit;

namespace PriroLin.BaseApplication.Tests
{
    public class DapperHelperTests
    {
        [Fact]
        public void DataTableHelpersReadColumnsAndRowsTheLowerOneWithLowerCaseNames()
        {
            using (var host = new Host())
            {
                host.Get<IConfigService>().Save("SiteName", "Back office");
                // The unit of work is resolved from the same request scope as the config service
                // that saved the row.
                var connection = host.Get<IUnitOfWork<BaseContext>>().GetDapper();
                var table = connection.QueryDataTable("SELECT BName, BValues FROM Base_Config");
                Assert.Equal(new[] { "BName", "BValues" }, table.Columns.Cast<DataColumn>().Select(t => t.ColumnName));
                Assert.Equal("Back office", table.Rows.Cast<DataRow>().Single()["BValues"]);
                var lower = connection.QueryDataTableLower("SELECT BName, BValues FROM Base_Config");
                Assert.Equal(new[] { "bname", "bvalues" }, lower.Columns.Cast<DataColumn>().Select(t => t.ColumnName));
                Assert.Equal("Back office", lower.Rows.Cast<DataRow>().Single()["bvalues"]);
            }
        }
    }
}
