using Welririx.Core;
using System.Xml;
using Welririx.Core.Configuration;
	
namespace Welririx.Inventory.PartCatalogApplet
{
	/// <summary>
	/// Getting the values from the XML file
	/// </summary>
	public class DropdownSource : XMLConfigSource
	{
		/// <summary>
		/// Getting the values from the XML file
		/// </summary>
		public DropdownSource() {}

        /// <summary>
        /// Getting the values from the XML file
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
		public Result GetData(out XmlTextReader reader)
		{
			// Reads only the COSTINGMETHOD node of the XML configuration; the returned Result
			// reports whether it was found.
			return FindNode(out reader, "COSTINGMETHOD");
		}
	}
}
