using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

public class StringsTests
{
	const string Key = @"(?:""(\w+)""|HNString\.(\w+))";

	// The top-level arguments of the call whose '(' is at open.
	static List<string> Arguments(string src, int open)
	{
		List<string> args = new List<string>();
		int depth = 0, start = open + 1;
		for (int i = open; i < src.Length; i++)
		{
			char c = src[i];
			if (c == '"') { while (src[++i] != '"') if (src[i] == '\\') i++; }
			else if (c == '(' || c == '[' || c == '{') depth++;
			else if (c == ')' || c == ']' || c == '}') { if (--depth == 0) { args.Add(src.Substring(start, i - start)); return args; } }
			else if (c == ',' && depth == 1) { args.Add(src.Substring(start, i - start)); start = i + 1; }
		}
		return args;
	}

	// Keys are found in the game's code: HNString members it names, literal keys it hands to
	// HNStrings.Get (directly, through a variable or as a tutorial tip), and for each string.Format
	// whose format comes from HNStrings.Get (directly, or through the variable last set to or
	// compared with it), its argument count.
	[Fact]
	public void EveryKeyTheCodeReadsHasATextThatTakesItsCallersArguments()
	{
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "Game.sln"))) root = Path.GetDirectoryName(root);
		Dictionary<string, HashSet<int>> keys = new Dictionary<string, HashSet<int>>();
		void Read(Match m, int args)
		{
			string key = m.Groups.Cast<Group>().Skip(1).First(g => g.Success).Value;
			if (!keys.ContainsKey(key)) keys[key] = new HashSet<int>();
			if (args >= 0) keys[key].Add(args);
		}
		foreach (string file in Directory.GetFiles(Path.Combine(root, "src"), "*.cs", SearchOption.AllDirectories))
		{
			string src = Regex.Replace(File.ReadAllText(file), "(?<!:)//.*", "");
			foreach (Match m in Regex.Matches(src, @"\bHNString\.(\w+)|HNStrings\.Get\(\s*""(\w+)""|new CASTutorialTip\(\s*""(\w+)"""))
				Read(m, -1);
			foreach (Match m in Regex.Matches(src, @"HNStrings\.Get\(\s*(\w+)\s*\)"))
				foreach (Match literal in Regex.Matches(src, @"\b" + m.Groups[1].Value + @"\s*=\s*""(\w+)"""))
					Read(literal, -1);
			foreach (Match m in Regex.Matches(src, @"\b[Ss]tring\.Format\s*\("))
			{
				List<string> args = Arguments(src, m.Index + m.Length - 1);
				string format = args[0].Trim();
				if (Regex.IsMatch(format, @"^\w+$"))
					format = Regex.Matches(src.Substring(0, m.Index), @"\b" + format + @"\s*==?\s*([^;\n]*)").LastOrDefault()?.Groups[1].Value ?? "";
				foreach (Match k in Regex.Matches(format, @"HNStrings\.Get\s*\(\s*" + Key))
					Read(k, args.Count - 1);
			}
		}

		HNStrings.Load("en");
		Dictionary<string, string> texts = (Dictionary<string, string>)typeof(HNStrings).GetField("texts", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		List<string> faults = new List<string>();
		foreach (KeyValuePair<string, HashSet<int>> use in keys)
		{
			if (!texts.TryGetValue(use.Key, out string text) || text.Trim().Length == 0) { faults.Add(use.Key + " missing"); continue; }
			// A text no caller formats must show no slots; a formatted one must show each argument once it is filled.
			foreach (int count in use.Value.DefaultIfEmpty(0))
			{
				object[] args = Enumerable.Range(0, count).Select(i => (object)("<" + i + ">")).ToArray();
				try
				{
					string shown = string.Format(text, args);
					if (args.Any(a => !shown.Contains((string)a)))
						faults.Add(use.Key + " does not show its " + count + " argument(s): " + text);
				}
				catch (FormatException) { faults.Add(use.Key + " has a slot past its " + count + " argument(s): " + text); }
			}
		}
		Assert.True(keys.Count > 300, "only " + keys.Count + " keys found");
		Assert.Empty(faults);
	}
}
