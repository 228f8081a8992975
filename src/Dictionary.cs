/*
 * Loads a word list once into static storage and answers exact-match lookups against it; the
 * constructor must run before CheckWord, which reads the static WordList.
 */
using System;
using System.IO;
using System.Text;

public class Dictionary
{
	const string WORD_LIST_FILE = "/Application/Resources/wordlist.txt";
	private static byte[] inputData;
	private static int inputDataSize;
	private static string[] WordList;


	public Dictionary()
	{
		Console.Write("Reading Dictionary\n");
		using (FileStream fs = System.IO.File.Open(WORD_LIST_FILE,System.IO.FileMode.Open, System.IO.FileAccess.Read))
		{
			if (fs != null)
			{
				long size = fs.Length;
				inputData = new byte[size];
				fs.Read(inputData, 0, (int)size);
				inputDataSize = (int)size;
				string WordListString = Encoding.ASCII.GetString(inputData);
				// Removing carriage returns lets CRLF and LF files split the same way on '\n'.
				WordListString = WordListString.Replace("\r","");
				WordList = WordListString.Split('\n');
				fs.Close();
				Console.Write("Reading Dictionary  DONE! " + WordList.Length.ToString() + " words!\n");
			}
		}
	}

	public static bool CheckWord(string word)
	{
		// Rejecting single letters and the empty string first means an empty entry from a trailing
		// newline never matches.
		if (word.Length <= 1)
			return false;
		Console.Write("Checking " + word + "\n");
		Console.Write("Reading Dictionary  DONE! " + WordList.Length.ToString() + " words!\n");
		return Array.IndexOf(WordList, word) >= 0;
	}

}
