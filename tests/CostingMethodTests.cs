using System.Xml;
using Welririx.Core;
using Welririx.Inventory.PartCatalogApplet;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.Inventory.PartCatalogApplet.Tests
{
	public class CostingMethodTests
	{
		/// <summary>
		/// The costing-method list that CatalogApplet and CatalogInfoViewerApplet fill on the stock
		/// information page: DropdownSource over the shipped file, read with the applets' loop.
		/// </summary>
		[Fact]
		public void ShippedCostingMethodsAreListedOnceWithTheDefault()
		{
			DropdownSource source = new DropdownSource();
			source.FileName = ServerApplication.Path + "\\CostingMethod.config";
			DropDownBox ddbCM = new DropDownBox();

			XmlTextReader reader = null;
			Result result = source.GetData(out reader);
			Assert.True(result.IsSuccess);
			while (!reader.EOF && reader.NodeType != XmlNodeType.EndElement)
			{
				ddbCM.Items.Add(new DropDownItem(reader.GetAttribute("display"), reader.GetAttribute("val"), null));
				if (reader.GetAttribute("default") == "True")
				{
					ddbCM.DefaultValue = reader.GetAttribute("val");
				}
				reader.Read();
			}

			Assert.Equal(new[] { "AVG", "FIFO", "LIFO", "STD" }, ddbCM.Items.ConvertAll(i => i.Value));
			Assert.Equal("Average Cost", ddbCM.Items[0].Display);
			Assert.Equal("AVG", ddbCM.DefaultValue);
		}
	}
}
