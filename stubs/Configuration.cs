// Stand-in for the framework's configuration sources (Welririx.Core.Configuration): an XML
// settings file read node by node.
using System.IO;
using System.Xml;

namespace Welririx.Core.Configuration
{
	public class XMLConfigSource
	{
		private string m_FileName;

		/// <summary>
		/// The settings file; a Windows-style path (backslashes) opens here too.
		/// </summary>
		public string FileName
		{
			set { m_FileName = value.Replace('\\', Path.DirectorySeparatorChar); }
		}

		/// <summary>
		/// Opens the file and leaves the reader on the first child of the named node, whitespace
		/// skipped.
		/// </summary>
		protected Result FindNode(out XmlTextReader reader, string nodeName)
		{
			reader = new XmlTextReader(new StringReader(File.ReadAllText(m_FileName)));
			reader.WhitespaceHandling = WhitespaceHandling.None;
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element && reader.Name == nodeName)
				{
					reader.Read();
					return Result.Success;
				}
			}
			reader = null;
			return new Result(1003, ResultSeverity.Error, "No node " + nodeName + " in " + m_FileName);
		}
	}
}
