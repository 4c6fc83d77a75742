/*
 * The game's texts by key, read from the "words" asset: one "key<TAB>text" a line. A text may
 * hold a written "\n" for a line break, which Trim turns into a real one for display.
 */
using UnityEngine;
using System.Collections.Generic;

public class WordManager {
	private Dictionary<string, string> words = new Dictionary<string, string>();

	public WordManager() {
		TextAsset wordsFile = Resources.Load("words", typeof(TextAsset)) as TextAsset;
		if (wordsFile == null) {
			Debug.LogError("words not exists");
			return;
		}
		foreach (string line in wordsFile.text.Split('\n')) {
			string[] cells = line.Split('\t');
			if (cells.Length >= 2) {
				words[cells[0]] = cells[1].TrimEnd('\r');
			}
		}
	}

	/// <summary>
	/// An unknown key answers itself, so a label always gets a string.
	/// </summary>
	public string GetWord(string key) {
		string word;
		if (words.TryGetValue(key, out word)) {
			return word;
		}
		return key;
	}

	/// <summary>
	/// Turns each written "\n" into a line break and drops surrounding blanks.
	/// </summary>
	public static string Trim(string text) {
		return text.Replace("\\n", "\n").Trim();
	}
}
