using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.Inventory.PartCatalogApplet.Tests
{
	public class CostingMethodTests : RunnerTest
	{
		/// <summary>
		/// The stock information page lists the costing methods of the shipped CostingMethod.config,
		/// each once with its value, and chooses the default.
		/// </summary>
		[Fact]
		public void StockInformationPageListsEachCostingMethodOnceWithTheDefault()
		{
			string file = Path.GetTempFileName();
			Run(WIZARD, "click OpenStockInformationWin", "html " + file);
			string select = Regex.Match(File.ReadAllText(file), "<select id=\"DDBCostingMethod\".*?</select>").Value;

			Assert.Equal(new[] { "AVG", "FIFO", "LIFO", "STD" }, Regex.Matches(select, "value=\"(\\w+)\"").Cast<Match>().Select(m => m.Groups[1].Value));
			Assert.Contains("<option value=\"AVG\" selected=\"selected\">Average Cost</option>", select);
			Assert.Contains("DDBCostingMethod = AVG", Run("show"));
		}
	}
}
