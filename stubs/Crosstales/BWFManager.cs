// Stand-in for Crosstales' Bad Word Filter (BWF): BWFManager.Contains against a small English bad-word list, written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Crosstales.BWF.Model
{
	public enum ManagerMask { All }
}

namespace Crosstales.BWF
{
	public static class BWFManager
	{
		static List<string> words;

		// The list ships with the stand-in as BadWords.txt (one word a line), embedded in the assembly.
		static List<string> Words()
		{
			if (words == null)
				using (var reader = new StreamReader(typeof(BWFManager).Assembly.GetManifestResourceStream("Crosstales.BWF.BadWords.txt")))
					words = reader.ReadToEnd().Split('\n').Select(w => w.Trim()).Where(w => w.Length > 0).ToList();
			return words;
		}

		// True when the text holds a listed word anywhere, case-insensitively (so "xxBADxx" is caught too).
		public static bool Contains(string text, Model.ManagerMask mask)
		{
			if (string.IsNullOrEmpty(text)) return false;
			return Words().Any(w => text.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0);
		}
	}
}
