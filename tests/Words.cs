using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// Finds words on the cube as a player does: letter by letter, keeping a tap only when the game
/// takes it.
/// </summary>
public static class Words
{
	public static readonly HashSet<string> List = new HashSet<string>(File.ReadAllLines("/Application/Resources/wordlist.txt"));
	static readonly HashSet<string> Prefixes = new HashSet<string>(List.SelectMany(w => Enumerable.Range(1, w.Length).Select(n => w.Substring(0, n))));

	/// <summary>
	/// The cells of up to count different words, each left unselected again.
	/// </summary>
	public static List<List<int>> Find(string letters, int count)
	{
		List<List<int>> found = new List<List<int>>();
		List<int> path = new List<int>();
		while (found.Count < count && Search(letters, path, "", found))
		{
			found.Add(new List<int>(path));
			for (int i = path.Count - 1; i >= 0; i--)
				GameRun.TapCell(path[i]);
			path.Clear();
		}
		return found;
	}

	static bool Search(string letters, List<int> path, string word, List<List<int>> found)
	{
		for (int cell = 0; cell < 27; cell++)
		{
			string w = word + letters[cell];
			if (path.Contains(cell) || !Prefixes.Contains(w))
				continue;
			GameRun.TapCell(cell);
			if (GameRun.Word() != w)
				continue;
			path.Add(cell);
			if (w.Length >= 2 && List.Contains(w) && !found.Any(f => Spell(letters, f) == w))
				return true;
			if (Search(letters, path, w, found))
				return true;
			path.RemoveAt(path.Count - 1);
			GameRun.TapCell(cell);
		}
		return false;
	}

	public static string Spell(string letters, List<int> cells)
	{
		return string.Concat(cells.Select(c => letters[c]));
	}

	/// <summary>
	/// Taps the word's cells, then SUBMIT.
	/// </summary>
	public static void Enter(List<int> cells)
	{
		foreach (int cell in cells)
			GameRun.TapCell(cell);
		GameRun.Tap(790, 470);
	}
}
