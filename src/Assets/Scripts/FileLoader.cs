/*
 * Looks up the game's text lines by number. The table is filled on first use for the system
 * language, and ReloadItAll rebuilds it. A missing file leaves the table empty, so every lookup
 * then gives an empty string.
 */
using UnityEngine;
using System.Collections.Generic;

// The game's texts: Resources/Lines_<language>.txt, one "number<TAB>text" a line.
public class FileLoader : MonoBehaviour {
	static Dictionary<int, string> lines;

	public static string GetLineContent (int no) {
		if (lines == null) {
			Load ();
		}
		string text;
		if (lines.TryGetValue (no, out text)) {
			return text;
		}
		return string.Empty;
	}

	public void ReloadItAll () {
		Load ();
	}

	static void Load () {
		lines = new Dictionary<int, string> ();
		TextAsset file = Resources.Load<TextAsset> ("Lines_" + PersistentScript.GetStaticSystemLanguage ());
		if (file == null) {
			return;
		}
		foreach (string line in file.text.Split ('\n')) {
			int tab = line.IndexOf ('\t');
			int no;
			// tab > 0 skips lines with no tab or nothing before it. "12\tHello\r" stores Hello
			// under 12, and a later line with the same number replaces it.
			if (tab > 0 && int.TryParse (line.Substring (0, tab), out no)) {
				lines[no] = line.Substring (tab + 1).TrimEnd ('\r');
			}
		}
	}
}
