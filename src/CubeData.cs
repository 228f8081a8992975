/*
 * Holds one cube at grid position cx, cy, cz with six faces, each storing a letter index 0 to 25
 * or 26 for blank, plus selected and active flags. Callers name a face with a Surfaces value, and
 * each per-face method passes it through SurfaceLookup to reach the stored slot. RotateX, RotateY
 * and RotateZ only permute SurfaceLookup, so letters stay with their physical slot while the slot
 * a Surfaces value reaches changes. GetRandomLetter draws letters from four weighted groups whose
 * weights depend on the cube manager's level.
 */
using Sce.PlayStation.Core;

public class CubeData 
{
	public int cx;
	public int cy;
	public int cz;
	static char[] PotA = {'A','E','I','O','U','Y'};
	static char[] PotB = {'C','D','L','M','N','R','S','T'};
	static char[] PotC = {'B','F','G','H','J','K','P','W'};
	static char[] PotD = {'Q','V','X','Z'};
	/// <summary>
	/// Stored per physical slot; 26 is the blank marker that DeleteLetter writes and GetLetter
	/// turns into an empty string.
	/// </summary>
	int[] surfaceletters = {26,26,26,26,26,26};
	bool[] surfaceselected = {false,false,false,false,false,false};
	bool[] surfaceactive = {false,false,false,false,false,false};
	/// <summary>
	/// Percent weights per level for PotA, PotB and PotC; PotD gets whatever remains of 100, and
	/// GetRandomLetter caps the level at 9.
	/// </summary>
	public static int[] PotAPercent = {40,40,35,35,30,30,25,25,20,20,20};
	public static int[] PotBPercent = {30,30,35,25,30,30,30,25,30,25,25};
	public static int[] PotCPercent = {25,25,25,30,30,30,30,35,30,35,35};
	/// <summary>
	/// Starts as the identity; each rotation cycles four entries, so four equal rotations restore
	/// it and the opposite Direction undoes one.
	/// </summary>
	int[] SurfaceLookup = {0,1,2,3,4,5};
	public CubeData (int x, int y, int z)
	{
		this.cx = x;
		this.cy = y;
		this.cz = z;
	}

	public void Dispose()
	{
	}

	public void SetActiveSurfaces(int s0,int s1,int s2,int s3,int s4,int s5)
	{
		surfaceactive[0] = (s0 == 0?false:true);
		surfaceactive[1] = (s1 == 0?false:true);
		surfaceactive[2] = (s2 == 0?false:true);
		surfaceactive[3] = (s3 == 0?false:true);
		surfaceactive[4] = (s4 == 0?false:true);
		surfaceactive[5] = (s5 == 0?false:true);
	}


	public string GetLetter(Surfaces surface)
	{
		int surfaceID = SurfaceLookup[(int)surface];
		string s = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
		int n = surfaceletters[surfaceID];
		if (n == 26)
			return "";
		// GetLetter indexes the alphabet string with the stored value, so SetLetter callers must
		// keep to 0 to 26.
		char l = s[n];
		return new string(l,1);
	}

	public int GetLetterIndex(Surfaces surface)
	{
		int surfaceID = SurfaceLookup[(int)surface];
		int n = surfaceletters[surfaceID];
		return n;
	}

	public void SetLetter(Surfaces surface, int letter)
	{
		int surfaceID = SurfaceLookup[(int)surface];
		surfaceletters[surfaceID] = letter;
	}

	public void DeleteLetter(Surfaces surface)
	{
		int surfaceID = SurfaceLookup[(int)surface];
		if (surfaceletters[surfaceID] != 26)
		{
			surfaceletters[surfaceID] = 26;
		}
	}

	public bool IsSurfaceSelected(Surfaces surface)
	{
		int surfaceID = SurfaceLookup[(int)surface];
		return surfaceselected[surfaceID];
	}

	public bool SetSelected(Surfaces surface,bool selected)
	{
		int surfaceID = SurfaceLookup[(int)surface];
		// Returns true only when the flag actually changes.
		if (surfaceselected[surfaceID] != selected)
		{
			surfaceselected[surfaceID] = selected;
			return true;
		}
		return false;
	}

	public Surfaces ConvertSurfaces(Surfaces surface)
	{
		return (Surfaces)SurfaceLookup[(int)surface];
	}

	public void RotateX(bool Direction)
	{
		int tmp;
		if (Direction)
		{
			// Cycles entries 4, 5, 0, 1 (true takes each value from the next in that order, false
			// from the previous); entries 2 and 3 stay put.
			tmp = SurfaceLookup[4];
			SurfaceLookup[4] = SurfaceLookup[5];
			SurfaceLookup[5] = SurfaceLookup[0];
			SurfaceLookup[0] = SurfaceLookup[1];
			SurfaceLookup[1] = tmp;
		} else {
			tmp = SurfaceLookup[4];
			SurfaceLookup[4] = SurfaceLookup[1];
			SurfaceLookup[1] = SurfaceLookup[0];
			SurfaceLookup[0] = SurfaceLookup[5];
			SurfaceLookup[5] = tmp;
		}
	}

	public void RotateY(bool Direction)
	{
		int tmp;
		if (Direction)
		{
			// Cycles entries 2, 5, 3, 1 the same way; entries 0 and 4 stay put.
			tmp = SurfaceLookup[2];
			SurfaceLookup[2] = SurfaceLookup[5];
			SurfaceLookup[5] = SurfaceLookup[3];
			SurfaceLookup[3] = SurfaceLookup[1];
			SurfaceLookup[1] = tmp;
		} else {
			tmp = SurfaceLookup[2];
			SurfaceLookup[2] = SurfaceLookup[1];
			SurfaceLookup[1] = SurfaceLookup[3];
			SurfaceLookup[3] = SurfaceLookup[5];
			SurfaceLookup[5] = tmp;
		}
	}

	public void RotateZ(bool Direction)
	{
		int tmp;
		if (Direction)
		{
			// Cycles entries 4, 2, 0, 3 the same way; entries 1 and 5 stay put.
			tmp = SurfaceLookup[4];
			SurfaceLookup[4] = SurfaceLookup[2];
			SurfaceLookup[2] = SurfaceLookup[0];
			SurfaceLookup[0] = SurfaceLookup[3];
			SurfaceLookup[3] = tmp;
		} else {
			tmp = SurfaceLookup[4];
			SurfaceLookup[4] = SurfaceLookup[3];
			SurfaceLookup[3] = SurfaceLookup[0];
			SurfaceLookup[0] = SurfaceLookup[2];
			SurfaceLookup[2] = tmp;
		}
	}

	public void RandomLetters()
	{
		// Works on physical slots directly rather than through SurfaceLookup, since every slot is
		// rewritten; inactive faces become blank.
		for (int i = 0; i < 6; i++)
		{
			if (surfaceactive[i])
			{
				int Rand = GetRandomLetter();
				surfaceletters[i] = Rand;
			}
			else 
				surfaceletters[i] = 26;
		}
	}

	public void RandomLetters(Surfaces sur)
	{
		// Unlike the overload above, this ignores surfaceactive and goes through SurfaceLookup.
		int Rand = GetRandomLetter();
		surfaceletters[SurfaceLookup[(int)sur]] = Rand;
	}

	public static int GetRandomLetter()
	{
		int Pot = AppMain.MyRandom.Next (100);
		int Rand = 0;
		int level = AppMain.CubeManager.Level;
		if (level > 9)
			level = 9;
		// Example at level 0: Pot 0 to 39 picks a vowel, 40 to 69 PotB, 70 to 94 PotC and 95 to 99
		// PotD; at level 9 PotD's share grows to 20.
		if (Pot < PotAPercent[level])
		{
			Rand = AppMain.MyRandom.Next (PotA.Length);
			// Subtracting 65, the code of 'A', turns the character into its 0 to 25 index.
			Rand = PotA[Rand] - 65;
		}
		else if (Pot < PotBPercent[level]+PotAPercent[level])
		{
			Rand = AppMain.MyRandom.Next (PotB.Length);
			Rand = PotB[Rand] - 65;
		}
		else if (Pot < PotCPercent[level]+PotBPercent[level]+PotAPercent[level])
		{
			Rand = AppMain.MyRandom.Next (PotC.Length);
			Rand = PotC[Rand] - 65;
		}
		else
		{
			Rand = AppMain.MyRandom.Next (PotD.Length);
			Rand = PotD[Rand] - 65;
		}
		return Rand;
	}


}
