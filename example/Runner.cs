// The host's part: starts the stand-in host in-process over the built site and reads commands,
// one a line, from standard input or a file; each prints what the host saw.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Welririx.UI.Web;

namespace Welririx.Inventory.PartCatalogApplet.Runner
{
	public class Runner
	{
		private static Host s_Host;

		/// <summary>
		/// Starts the host once for the process, over a site made in the program's folder: the
		/// views there, the module and the framework in its bin.
		/// </summary>
		public Runner()
		{
			if (s_Host != null) return;
			string site = AppDomain.CurrentDomain.BaseDirectory;
			string bin = Path.Combine(site, "bin");
			Directory.CreateDirectory(bin);
			foreach (string file in Directory.GetFiles(site, "Welririx.*.dll").Concat(Directory.GetFiles(site, "CostingMethod.config")))
			{
				File.Copy(file, Path.Combine(bin, Path.GetFileName(file)), true);
			}
			s_Host = Host.Start(site);
		}

		/// <summary>
		/// Runs one command and returns what the host printed.
		/// </summary>
		public string Execute(string line)
		{
			List<string> words = Split(line);
			if (words.Count == 0) return "";
			object[] args = words.Skip(2).Select(Argument).ToArray();
			string text = string.Join(" ", words.Skip(2).Select(Text));
			switch (words[0])
			{
				case "open":
					return s_Host.Open(words[1], args);
				case "set":
					return s_Host.Set(words[1], text);
				case "click":
					return s_Host.Click(words[1], args);
				case "select":
					return s_Host.Select(words[1], words.Skip(2).Select(int.Parse).ToArray());
				case "edit":
					return s_Host.Edit(words[1], int.Parse(words[2]), words[3], string.Join(" ", words.Skip(4).Select(Text)));
				case "delete":
					return s_Host.Delete(words[1], int.Parse(words[2]));
				case "close":
					return s_Host.CloseTop();
				case "show":
					return s_Host.Show();
				case "html":
					File.WriteAllText(words[1], s_Host.Html());
					return "written: " + words[1] + Environment.NewLine;
				default:
					return "unknown command: " + words[0] + Environment.NewLine;
			}
		}

		/// <summary>
		/// Words split at spaces; a word in double quotes may hold spaces, and keeps a leading quote
		/// to say it is text.
		/// </summary>
		private static List<string> Split(string line)
		{
			List<string> words = new List<string>();
			string[] pieces = line.Trim().Split('"');
			for (int i = 0; i < pieces.Length; i++)
			{
				if (i % 2 == 1) words.Add("\"" + pieces[i]);
				else words.AddRange(pieces[i].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
			}
			return words;
		}

		private static string Text(string word)
		{
			return word.TrimStart('"');
		}

		/// <summary>
		/// A word that looks like an integer or true/false is passed as one; a quoted word as text.
		/// </summary>
		private static object Argument(string word)
		{
			if (word.StartsWith("\"")) return Text(word);
			int number;
			bool flag;
			if (int.TryParse(word, out number)) return number;
			if (bool.TryParse(word, out flag)) return flag;
			return word;
		}

		public static void Main(string[] args)
		{
			Runner runner = new Runner();
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			string line;
			while ((line = input.ReadLine()) != null)
			{
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
				Console.WriteLine("> " + line.Trim());
				Console.Write(runner.Execute(line));
			}
		}
	}
}
