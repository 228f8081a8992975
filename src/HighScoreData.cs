/*
 * Keeps two top-10 score tables, one per game mode, each sorted highest first. AddScore appends a
 * score, re-sorts with TableSort, trims the table to 10 and marks storage dirty. The query methods
 * rely on that order: the best score is at index 0 and the lowest at the end. The static Tables
 * array exists only after the constructor runs, and casting a mode to int must give 0 or 1.
 */
using System;
using System.Collections.Generic;

public class HSData
{
	public int score;
}

public class HighScoreData {

//------------------------------------------------------------------------

	static List<HSData>[] Tables;

//------------------------------------------------------------------------

			// get the top 10 scores, rank = 0-9 (0=top scorer)
	public static bool GetScore(AppMain.GameModes table, int rank, ref int score)
	{
		// score is zeroed first, so callers get 0 when rank is past the filled entries.
		score=0;
		if(rank>=Tables[(int)table].Count)
		{
			return false;		// this is a valid state
		}

		score=Tables[(int)table][rank].score;
		return true;
	}

//------------------------------------------------------------------------

	public static bool AddScore(AppMain.GameModes table, int score)
	{
		HSData _data = new HSData();
		_data.score = score;
		Tables[(int) table].Add(_data);
		Tables[(int) table].Sort(TableSort);
		// Example: a full table whose lowest is 50 gets 60; after sorting the 11 entries, the 50
		// sits at index 10 and is removed.
		if (Tables[(int) table].Count > 10)
		{
			//clip the table
			Tables[(int) table].RemoveRange(10, Tables[(int) table].Count - 10);
		}
		
		storage.DataDirty = true;
		
		return true;
	}
	
	//------------------------------------------------------------------------

	public static bool IsHighScore(AppMain.GameModes table, int score)
	{
		// don't record zero scores
		if(score==0)
			return false;
			
			// a table that isn't full always makes room
		if(Tables[(int)table].Count < 10)
			return true;

		// Strict test: with a full table whose lowest is 50, a score of 50 is not high, but 51 is.
		int lowest	= Tables[(int)table][Tables[(int)table].Count-1].score;
		
		if(lowest<score)
			return true;

		return false;
	}

	public static bool IsTopHighScore(AppMain.GameModes table, int score)
	{
		// don't record zero scores
		if (score == 0)
			return false;
			
		if(Tables[(int)table].Count==0)
			return true;
			
		int highscore = Tables[(int) table][0].score;
		// Ties count here, unlike in IsHighScore: equalling the top score returns true.
		if (highscore <= score)
			return true;
				
		return false;
	}

//------------------------------------------------------------------------
	public HighScoreData()
	{
		instance = this;
		Tables = new List<HSData>[2];
		Tables[0] = new List<HSData>();
		Tables[1] = new List<HSData>();
	}

	public static void Reset()
	{
		Tables[0].Clear();
		Tables[1].Clear();
	}

//------------------------------------------------------------------------
// sorting by high scores

	static int TableSort(HSData x, HSData y)
	{
		// Orders scores descending; equal scores compare as 0.
		if(x.score>y.score)
			return -1;
		if(x.score<y.score)
			return 1;
		return 0;
	}
			
//------------------------------------------------------------------------
   	private static HighScoreData instance = null;
}
