/*
 * Saves and restores the sound option, both high-score tables and the nine tutorial flags in one
 * text file. A save writes an 8-digit hex hash of the body, then name and value lines, and
 * SaveData does nothing unless DataDirty is set. Loading checks the hash and replays each pair
 * through StorageLoad. It falls back to the StorageReset defaults when the file is missing, the
 * hash differs or parsing throws. The constructor loads at once, so HighScoreData must already be
 * built, since loading clears and fills its tables.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using System.IO;
using System.Text;

public class storage {
	const string SAVE_FILE = "/Documents/data.dat";

	private static bool isFileExist = false;
	/// <summary>
	/// Set by HighScoreData.AddScore and by the tutorial starters; cleared after each save and each
	/// load.
	/// </summary>
	public static bool DataDirty = false;
	
	//------------------------------------------------------------------------ 
	public storage() {
		Console.Write("Storage System Starting\n");
		isFileExist = File.Exists(SAVE_FILE );
		
		LoadData();
	}
	//----------------------------------------------------------------------
	~storage() {
		
	}
	
	//------------------------------------------------------------------------ 
	public static void SaveData()
	{
		// There is nothing to write unless a value changed since the last save or load.
		if (DataDirty == false)
			return;
		Console.Write("Saving\n");
		string temp_string;
		temp_string=BuildSaveData();
		
		// The header is the body's hash as 8 hex digits. {0:X8} prints a negative int as its
		// two's-complement bits, so -1 becomes FFFFFFFF, and the HexNumber parse on load turns
		// that back into -1.
		int hash = temp_string.GetHashCode();
		temp_string=String.Format("{0:X8}{1}",hash, temp_string);
		
		ASCIIEncoding enc= new System.Text.ASCIIEncoding();
		inputData = enc.GetBytes(temp_string);
		inputDataSize = inputData.Length;
		
		Console.Write("Saving "+inputDataSize+"bytes\n");
		
		// FileMode.Create replaces any earlier file, so a shorter save leaves no old bytes behind.
		using (FileStream file = File.Open(SAVE_FILE, FileMode.Create, FileAccess.Write)) {
			file.SetLength(inputDataSize);
			file.Write(inputData, 0, inputDataSize);
			file.Close();
			isFileExist=true;
		}
		
		DataDirty=false;
		Console.Write("Saving ok\n");
	}
	
	/// <summary>
	/// Buffer shared by SaveData and LoadData.
	/// </summary>
	private static byte[] inputData = null;
	private static int inputDataSize = 0;
	
	
	//------------------------------------------------------------------------ 
	//This will load the settings file from storage and either run the parsedata or call reset all to generate settings
	public static void LoadData()
	{
		Console.Write("loading\n");
		if (File.Exists(SAVE_FILE)) {
			using (FileStream file = File.Open(SAVE_FILE, FileMode.Open)) {
				if (file != null) {
					long size = file.Length;

					inputData = new byte[size];
					
					Console.Write("loading "+size+"bytes\n");
					
					file.Read(inputData, 0, (int)size);
					inputDataSize=(int)size;
					
					file.Close();
				}
			}
			string data= System.Text.Encoding.ASCII.GetString(inputData);
			// ParseSaveData resets to defaults itself when the content is bad, so no parse
			// exception reaches this point.
			ParseSaveData(data);
		} else 
		{
			//No data, start with defualts
			StorageReset();
		}
		// Loading replays scores through AddScore, which sets DataDirty; clearing it here stops
		// the load from causing a save.
		DataDirty = false;
		Console.Write("loading ok\n");
	}
	
	//------------------------------------------------------------------------------

	private static string BuildSaveData()
	{
		string SaveString="";
		StorageSave(ref SaveString);

		Console.Write(SaveString);
		return SaveString;
	}

//------------------------------------------------------------------------

	private static void ParseSaveData(string data)
	{
		Console.Write(data+"\n");
		try
		{
			// A file shorter than 8 characters, or one with a non-hex header, throws here and
			// lands in the catch, giving defaults.
			string hashSubString = data.Substring(0,8);
			int theHash = Int32.Parse (hashSubString, System.Globalization.NumberStyles.HexNumber);
			data=data.Remove(0,8);

			// The reset comes before the hash test, so replayed scores start from empty tables
			// instead of stacking on old entries.
			ResetAllData();
			if (theHash != data.GetHashCode())
			{
				Console.Write("hash does not match!. "+theHash+"  "+data.GetHashCode());
				throw new System.ArgumentException("hash does not match!.");
			}
			
			// The body ends with a newline, so Split yields one trailing empty piece, which
			// integer division drops: "A\n1\nB\n2\n" gives 5 pieces and lots = 2.
			string[]	parts = data.Split('\n');
			int			lots = parts.Length/2;
			int			part=0;

			for( int loop=0; loop< lots; loop++)
			{
				// C# evaluates arguments left to right, so the first part++ gives the name and the
				// second gives the value.
				ParseSingleParam(parts[part++], parts[part++]);
			}
		}
		catch
		{
			// A failure partway through may already have applied some pairs; resetting again
			// discards them.
			ResetAllData();
		}
	}
	
	private static void ParseSingleParam(string param, string value)
	{
		StorageLoad(param, value);
	}
	
	//reset all data 
	private static void ResetAllData()
	{
		StorageReset();
	}
	
	
	/// <summary>
	/// Each call appends two lines: the name, then value.ToString(). Bools become True or False,
	/// which Convert.ToBoolean reads back.
	/// </summary>
	private static void BuildSaveString(ref string SaveString, string name, object value)
	{
		Console.Write("Saving "+name+"="+value.ToString()+"\n");
		SaveString = SaveString+ name + "\n" + value.ToString() + "\n";	
	}

//------------------------------------------------------------------------

	private static bool StorageSave(ref string SaveString)
	{
		// control
		BuildSaveString(ref SaveString, "OptionSoundOn", AppMain.OptionSoundOn);
		
		// For ranks past a table's count, GetScore returns false, so a table with 3 scores writes
		// only 3 lines. Relaxed and TimeLimit lines are interleaved by rank.
		for(int rank=0;rank<10;rank+=1)
		{
			int	score			= 0;
			if(HighScoreData.GetScore(AppMain.GameModes.Relaxed,rank,ref score))
			{
				BuildSaveString(ref SaveString, "RHS", score);
			}
			if(HighScoreData.GetScore(AppMain.GameModes.TimeLimit,rank,ref score))
			{
				BuildSaveString(ref SaveString, "TLHS", score);
			}
		}
		
		BuildSaveString(ref SaveString, "Tutorial1Done", AppMain.Tutorial1Done);
		BuildSaveString(ref SaveString, "Tutorial2Done", AppMain.Tutorial2Done);
		BuildSaveString(ref SaveString, "Tutorial3Done", AppMain.Tutorial3Done);
		BuildSaveString(ref SaveString, "Tutorial4Done", AppMain.Tutorial4Done);
		BuildSaveString(ref SaveString, "Tutorial5Done", AppMain.Tutorial5Done);
		BuildSaveString(ref SaveString, "Tutorial6Done", AppMain.Tutorial6Done);
		BuildSaveString(ref SaveString, "Tutorial7Done", AppMain.Tutorial7Done);
		BuildSaveString(ref SaveString, "Tutorial8Done", AppMain.Tutorial8Done);	
		BuildSaveString(ref SaveString, "Tutorial9Done", AppMain.Tutorial9Done);	
		return true;
	}
	
	
	//------------------------------------------------------------------------------
	//unset all values
	private static void StorageReset()
	{
		AppMain.OptionSoundOn=true;
		HighScoreData.Reset ();
		
		AppMain.Tutorial1Done = false;
		AppMain.Tutorial2Done = false;
		AppMain.Tutorial3Done = false;
		AppMain.Tutorial4Done = false;
		AppMain.Tutorial5Done = false;
		AppMain.Tutorial6Done = false;
		AppMain.Tutorial7Done = false;
		AppMain.Tutorial8Done = false;
		AppMain.Tutorial9Done = false;
	}
	
	//------------------------------------------------------------------------------
	
	private static bool StorageLoad(string param, string value)
	{	
		int score=0;
		
		// Unknown names match no case and are ignored. A value that Convert can't read throws, and
		// ParseSaveData then resets everything.
		switch (param){
			case "OptionSoundOn":{
				AppMain.OptionSoundOn=Convert.ToBoolean(value);
				
				break;
			}
			// Each RHS or TLHS line adds one score; AddScore re-sorts and trims to 10, so the
			// order of lines in the file doesn't change the result.
			case "RHS":{
				score=Convert.ToInt32(value);
				HighScoreData.AddScore(AppMain.GameModes.Relaxed, score);
				break;
			}
			case "TLHS":{
				score=Convert.ToInt32(value);
				HighScoreData.AddScore(AppMain.GameModes.TimeLimit, score);
				break;
			}
			
			case "Tutorial1Done":
				AppMain.Tutorial1Done=Convert.ToBoolean(value);
				break;
			case "Tutorial2Done":
				AppMain.Tutorial2Done=Convert.ToBoolean(value);
				break;
			case "Tutorial3Done":
				AppMain.Tutorial3Done=Convert.ToBoolean(value);
				break;
			case "Tutorial4Done":
				AppMain.Tutorial4Done=Convert.ToBoolean(value);
				break;
			case "Tutorial5Done":
				AppMain.Tutorial5Done=Convert.ToBoolean(value);
				break;
			case "Tutorial6Done":
				AppMain.Tutorial6Done=Convert.ToBoolean(value);
				break;
			case "Tutorial7Done":
				AppMain.Tutorial7Done=Convert.ToBoolean(value);
				break;
			case "Tutorial8Done":
				AppMain.Tutorial8Done=Convert.ToBoolean(value);
				break;
			case "Tutorial9Done":
				AppMain.Tutorial9Done=Convert.ToBoolean(value);
				break;
		}
		
		return true;
	}
	
}
