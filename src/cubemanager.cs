/*
 * Runs a word game on a 3x3x3 cube of lettered blocks. init builds 27 block objects, gives each
 * outer face a random letter and subscribes to button, touch and game-state messages; Dispose
 * tears the same things down and unsubscribes. Two indexes are kept apart throughout:
 * GetIndexNumber gives a grid cell's fixed visual slot in Cubes, while CubeLayout says which
 * CubeData currently sits in that cell, and slice rotations permute CubeLayout and turn each
 * CubeData. A touch is stored on TouchTap and resolved on TouchRelease into a letter selection or
 * a slice or whole-cube turn. Selected faces are kept in order, checked for adjacency, moved with
 * rotations and scored by Submit, and Update is expected every frame to drive the shake check and
 * the timers.
 */
using System;
using System.Collections.Generic;

using Sce.PlayStation.HighLevel.GameEngine2D;

using Sce.PlayStation.HighLevel.UI;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;


/// +++++++++++++++
/// Contains the logic for the cube and the basic flow of the game.
/// ++++++
public class cubemanager
{	
	/// <summary>
	/// One picked letter face: the grid cell it is on, which face, the letter text, and the
	/// CubeDataList index of the block, which stays with the block as rotations carry it to other
	/// cells.
	/// </summary>
	private struct SelectedSurfaceData
	{
		public Surfaces	surface;
		public int 		cx;
		public int 		cy;
		public int 		cz;
		public string 	letter;
		public int 		DataListIndex;
	}
	
	/// <summary>
	/// Seconds during which TouchTap and TouchRelease ignore input. Update counts it down to 0, and
	/// Pause sets it to 0.25 on each toggle, so a new game starts with 0.1 s of ignored touches.
	/// </summary>
	private float TouchPause = 0.1f;

	/// <summary>
	/// Any nonzero value stops slice and whole-cube turns, shakes, bombs and missiles. Within this
	/// class only init writes it, resetting it to 0.
	/// </summary>
	public 	int 			RotateLock = 0;
	public	int				row;
	public	int				temp;
	public	bool			dir;
	/// <summary>
	/// The GameUI script attached to GOGameUI. TouchRelease asks it whether a whole-cube swipe
	/// started in the swipe panel.
	/// </summary>
	private GameUI 			MyGameUI;
			/// <summary>
			/// Seconds left before CheckForShake reads the motion sensor again: 1 after init and
			/// 0.5 after each shake.
			/// </summary>
			float			ShakeWait;
	
	/// <summary>
	/// Maps a collision id from CollisionData (0 to 26) to a grid cell and face. Only Top, Front
	/// and Left entries are filled, and id 27, which means no block was hit, has no entry.
	/// </summary>
	private	CubeMatrixVector[] 	CollisionToCubeMatrix = new CubeMatrixVector[27];
	private CubeMatrixVector 	highlight = new CubeMatrixVector( 1, 2, 0, Surfaces.Top  );
	
	public 	bool 			GamePausedQuitQuestion = false;
	public	bool			GamePaused = false;
	
	private GameObject		GOGameUI;
	private GameObject		GOTutorial;
	public  bool			GameIsOver = false;
	
	/// <summary>
	/// Points by word length, indexed with the length capped at 10: a 5-letter word scores 8 and a
	/// word of 10 or more letters scores 30, before the multiplier. Lengths 0 and 1 give 0.
	/// </summary>
	private int[]			WordToScore = new int[] {0, 0, 2, 3, 5, 8, 10, 12, 17, 23, 30, };

	public int				Level = 0;
	/// <summary>
	/// Words already accepted in this game; Submit rejects a repeat.
	/// </summary>
	private List<String>	MyEnteredWords = new List<String>();
	
	/// <summary>
	/// The letters of the current selection in order, rebuilt by BuildWord and sent out as
	/// "UpdateWord" whenever it changes.
	/// </summary>
	private string			MyWord = "";
	
	/// <summary>
	/// Current selection in the order tapped. Index 0 is the first letter, and each new tap must be
	/// adjacent to the last entry.
	/// </summary>
	private List<SelectedSurfaceData>	SelectedSurfaceDataList = new List<SelectedSurfaceData>();
	
	/// <summary>
	/// Score multiplier from 1 to 4, raised by quick successive accepted words in Submit.
	/// </summary>
	private int				Multipler  = 1;
	/// <summary>
	/// Seconds since the last accepted word, grown in Update. Failures set it to 100, so the next
	/// accepted word starts again at multiplier 1.
	/// </summary>
	private float			MultiplerSubmitTime = 100;
	
	/// <summary>
	/// Count passed to init; Dispose walks this many slots of Cubes, CubeParents and CubeDataList.
	/// </summary>
	private int				NumCubes;
	private GameObject		centerGameObject;
	/// <summary>
	/// Visual block scripts indexed by fixed slot (GetIndexNumber) and never reordered.
	/// </summary>
	private CubeScript[]	Cubes;
	/// <summary>
	/// Block data indexed by block identity; which cell each block sits in is held in CubeLayout.
	/// </summary>
	private CubeData[]		CubeDataList;
	/// <summary>
	/// Parent objects wrapping each block. RotateX, RotateY and RotateZ add their RotateCube
	/// scripts to these parents.
	/// </summary>
	private GameObject[]	CubeParents;
	
	/// <summary>
	/// Maps a grid cell [x,y,z] to the CubeDataList index of the block now in it. It starts as the
	/// identity and is permuted by each slice rotation.
	/// </summary>
	private int[,,]			CubeLayout = new int[3,3,3];
	
	/// <summary>
	/// Per-letter use count (26 entries) on the face SetCubeLetters is currently filling, letting a
	/// letter appear at most twice per face.
	/// </summary>
	int[]					LetterSurfaceArrayCount = new int[26];
	
	private GameObject		FaderGO;
	
	/// <summary>
	/// Touch state saved by TouchTap and read by TouchRelease: start position and time, the touched
	/// face and grid cell, and whether the touch began off the cube, which means a whole-cube turn.
	/// </summary>
	private Vector2 					TouchPoint;
	private Surfaces 					TouchSurface;
	private int 						TouchPositionX;
	private int 						TouchPositionY;
	private int 						TouchPositionZ;
	private float 						TouchTime;
	private bool 						TouchCubeRotateMode = false;
	
	/// <summary>
	/// Six-entry table read by GetCorrectLetterRotation; an index outside 0 to 5 throws.
	/// </summary>
	private LetterRotatation[]			RotationTableTop = new LetterRotatation[] {
										LetterRotatation.R000, // A
										LetterRotatation.R000, // B
										LetterRotatation.R270, // C
										LetterRotatation.R090, // D
										LetterRotatation.R000, // E
										LetterRotatation.R270, // F
	};
	
	/// <summary>
	/// Only logs; all setup is in init.
	/// </summary>
	public cubemanager()
	{
		Console.Write("CubeManagerStart!\n");
	}
	
	// Initialise the cube stuff..
	public void init( int _numcubes )
	{
		AppMain.FEFirstScreen = "highscores";
		
		Console.Write("CubeManager init!\n");
		
		// The first shake check waits for one second of Update calls.
		ShakeWait = 1;
		
		MeshRendererManager.EyeDistance = 50;

		Level = 0;
		Multipler = 1;
		MultiplerSubmitTime = 100;
		RotateLock = 0;
	
		// The loops below create exactly 27 blocks, so _numcubes must be at least 27 for the
		// arrays, and Dispose expects every one of the NumCubes slots to be filled.
		NumCubes = _numcubes;
		
		centerGameObject = new GameObject("CubeCentre");
		
		// A fresh list, so words from an earlier game do not count as repeats.
		MyEnteredWords = new List<String>();
		
		Cubes = new CubeScript[_numcubes];
		CubeDataList = new CubeData[_numcubes];
		CubeParents = new GameObject[_numcubes];
		
		int I = 0;
		for( int z = 0; z < 3; z++)
		{
		
			for( int y = 0; y < 3; y++)
			{
				for( int x = 0; x < 3; x++)
				{

					GameObject 				go = new GameObject("cube" + I);
					
					CubeScript				script = new CubeScript();
					
					go.AddScript ( script );
					
					Cubes[I] = script;

					CubeDataList[I] = new CubeData( x, y, z );

					// Centres the cube on the origin: grid coordinates 0..2 become -1..1.
					go.transform.LocalPosition = new Vector3( x - 1, y - 1, z - 1 );
					
					go.AddMeshRenderer();
					go.renderer.SetModel( Cache.CubeModels[I] );
					go.renderer.WillRender( true );
					
					// Each block sits under its own parent. RotateX, RotateY and RotateZ reach
					// that parent through transform.parent and attach their RotateCube scripts to
					// it.
					GameObject				GOParent = new GameObject("cubeparent" + I);
					GOParent.AddChild( go );
					CubeParents[I] = GOParent;
					
					centerGameObject.AddChild( GOParent );
					
					CubeLayout[x,y,z] = I;
					
					I++;
				}
			}
		}
		
		Console.Write( this + " started!\n");
		
		float DegToRad = 0.017453294f;
		// 0.017453294 is pi/180. The whole cube is tilted 35 degrees about X and 45 degrees about
		// Y, and touches reach only the faces listed in CollisionToCubeMatrix.
		centerGameObject.transform.LocalRotation = Quaternion.RotationXyz(35*DegToRad, 45*DegToRad, 0);
		centerGameObject.transform.LocalPosition = new Vector3(0, 0, 0);
		
		// Each call marks six faces on or off, one flag per face, according to where the block
		// lies: y = 0 sets the first flag, z = 2 the second, x = 0 the third, x = 2 the fourth, y
		// = 2 the fifth and z = 0 the sixth. Block 0 at (0,0,0) therefore gets 1,0,1,0,0,1, and
		// the centre block 13 gets all zeros.
		CubeDataList[0].SetActiveSurfaces( 1, 0, 1, 0, 0, 1 );
		CubeDataList[1].SetActiveSurfaces( 1, 0, 0, 0, 0, 1 );
		CubeDataList[2].SetActiveSurfaces( 1, 0, 0, 1, 0, 1 );
		CubeDataList[3].SetActiveSurfaces( 0, 0, 1, 0, 0, 1 );
		CubeDataList[4].SetActiveSurfaces( 0, 0, 0, 0, 0, 1 );
		CubeDataList[5].SetActiveSurfaces( 0, 0, 0, 1, 0, 1 );
		CubeDataList[6].SetActiveSurfaces( 0, 0, 1, 0, 1, 1 );
		CubeDataList[7].SetActiveSurfaces( 0, 0, 0, 0, 1, 1 );
		CubeDataList[8].SetActiveSurfaces( 0, 0, 0, 1, 1, 1 );
		
		CubeDataList[9].SetActiveSurfaces( 1, 0, 1, 0, 0, 0 );
		CubeDataList[10].SetActiveSurfaces( 1, 0, 0, 0, 0, 0 );
		CubeDataList[11].SetActiveSurfaces( 1, 0, 0, 1, 0, 0 );
		CubeDataList[12].SetActiveSurfaces( 0, 0, 1, 0, 0, 0 );
		CubeDataList[13].SetActiveSurfaces( 0, 0, 0, 0, 0, 0 );
		CubeDataList[14].SetActiveSurfaces( 0, 0, 0, 1, 0, 0 );
		CubeDataList[15].SetActiveSurfaces( 0, 0, 1, 0, 1, 0 );
		CubeDataList[16].SetActiveSurfaces( 0, 0, 0, 0, 1, 0 );
		CubeDataList[17].SetActiveSurfaces( 0, 0, 0, 1, 1, 0 );
		
		CubeDataList[18].SetActiveSurfaces( 1, 1, 1, 0, 0, 0 );
		CubeDataList[19].SetActiveSurfaces( 1, 1, 0, 0, 0, 0 );
		CubeDataList[20].SetActiveSurfaces( 1, 1, 0, 1, 0, 0 );
		CubeDataList[21].SetActiveSurfaces( 0, 1, 1, 0, 0, 0 );
		CubeDataList[22].SetActiveSurfaces( 0, 1, 0, 0, 0, 0 );
		CubeDataList[23].SetActiveSurfaces( 0, 1, 0, 1, 0, 0 );
		CubeDataList[24].SetActiveSurfaces( 0, 1, 1, 0, 1, 0 );
		CubeDataList[25].SetActiveSurfaces( 0, 1, 0, 0, 1, 0 );
		CubeDataList[26].SetActiveSurfaces( 0, 1, 0, 1, 1, 0 );
		
		// SCREEN TO CUBE TOP
		CollisionToCubeMatrix[0] = new CubeMatrixVector( 0, 2, 0, Surfaces.Top );
		// Top ids 0 to 8 run x fastest, then z, on the y = 2 layer; id 4 is the middle of the top
		// face at (1,2,1).
		CollisionToCubeMatrix[1] = new CubeMatrixVector( 1, 2, 0, Surfaces.Top );
		CollisionToCubeMatrix[2] = new CubeMatrixVector( 2, 2, 0, Surfaces.Top );
		CollisionToCubeMatrix[3] = new CubeMatrixVector( 0, 2, 1, Surfaces.Top );
		CollisionToCubeMatrix[4] = new CubeMatrixVector( 1, 2, 1, Surfaces.Top );
		CollisionToCubeMatrix[5] = new CubeMatrixVector( 2, 2, 1, Surfaces.Top );
		CollisionToCubeMatrix[6] = new CubeMatrixVector( 0, 2, 2, Surfaces.Top );
		CollisionToCubeMatrix[7] = new CubeMatrixVector( 1, 2, 2, Surfaces.Top );
		CollisionToCubeMatrix[8] = new CubeMatrixVector( 2, 2, 2, Surfaces.Top );
		
		// SCREEN TO CUBE FRONT
		CollisionToCubeMatrix[9]  = new CubeMatrixVector( 0, 0, 2, Surfaces.Front );
		// Front ids 9 to 17 run y fastest, then x, on the z = 2 layer, so id 13 is the middle at
		// (1,1,2).
		CollisionToCubeMatrix[10] = new CubeMatrixVector( 0, 1, 2, Surfaces.Front );
		CollisionToCubeMatrix[11] = new CubeMatrixVector( 0, 2, 2, Surfaces.Front );
		CollisionToCubeMatrix[12] = new CubeMatrixVector( 1, 0, 2, Surfaces.Front );
		CollisionToCubeMatrix[13] = new CubeMatrixVector( 1, 1, 2, Surfaces.Front );
		CollisionToCubeMatrix[14] = new CubeMatrixVector( 1, 2, 2, Surfaces.Front );
		CollisionToCubeMatrix[15] = new CubeMatrixVector( 2, 0, 2, Surfaces.Front );
		CollisionToCubeMatrix[16] = new CubeMatrixVector( 2, 1, 2, Surfaces.Front );
		CollisionToCubeMatrix[17] = new CubeMatrixVector( 2, 2, 2, Surfaces.Front );
		
		// SCREEN TO CUBE LEFT
		CollisionToCubeMatrix[18] = new CubeMatrixVector( 0, 0, 0, Surfaces.Left );
		// Left ids 18 to 26 run y fastest, then z, on the x = 0 layer, so id 22 is the middle at
		// (0,1,1).
		CollisionToCubeMatrix[19] = new CubeMatrixVector( 0, 1, 0, Surfaces.Left );
		CollisionToCubeMatrix[20] = new CubeMatrixVector( 0, 2, 0, Surfaces.Left );
		CollisionToCubeMatrix[21] = new CubeMatrixVector( 0, 0, 1, Surfaces.Left );
		CollisionToCubeMatrix[22] = new CubeMatrixVector( 0, 1, 1, Surfaces.Left );
		CollisionToCubeMatrix[23] = new CubeMatrixVector( 0, 2, 1, Surfaces.Left );
		CollisionToCubeMatrix[24] = new CubeMatrixVector( 0, 0, 2, Surfaces.Left );
		CollisionToCubeMatrix[25] = new CubeMatrixVector( 0, 1, 2, Surfaces.Left );
		CollisionToCubeMatrix[26] = new CubeMatrixVector( 0, 2, 2, Surfaces.Left );
		
		// Needs CubeLayout filled by the loop above, since it looks up blocks by cell.
		SetCubeLetters();
		
		// The layout is still the identity here, so both values are 13.
		int centreData = CubeLayout[1,1,1];
		int centreCube = GetIndexNumber( 1, 1, 1 );
		
		// Responsible for the highlight sprite display
		Cubes[centreCube].UpdateLetters( CubeDataList[centreData] );
		
		// Button broadcast system!
		Messenger.AddListener("ARROWTL", ArrowTL);
		// Every listener added in init is removed again in Dispose.
		Messenger.AddListener("ARROWTR", ArrowTR);
		Messenger.AddListener("ARROWBL", ArrowBL);
		Messenger.AddListener("ARROWBR", ArrowBR);
		Messenger.AddListener("BOMB", Bomb);
		Messenger.AddListener("MISSILE", Missile);
		Messenger.AddListener("SUBMIT", Submit);
		
		// The fader, game UI and tutorial objects each get their script here; Dispose disposes all
		// three.
		FaderGO = new GameObject("BackgroundFader");
		
		BackgroundFader faderscript = new BackgroundFader();
		
		FaderGO.AddScript( faderscript );
		
		GOGameUI = new GameObject("gameui");
		
		MyGameUI = new GameUI();
		
		GOGameUI.AddScript( MyGameUI );
		
		GOTutorial = new GameObject( "tutorial" );
		
		Tutorials t = new Tutorials();
		
		GOTutorial.AddScript( t );
		
		GamePaused = false;
		
		// Touch broadcast system!
		Messenger<TouchInformation>.AddListener("TouchTap", TouchTap);
		Messenger<TouchInformation>.AddListener("TouchRelease", TouchRelease);
		Messenger<TouchInformation>.AddListener("TouchHeld", TouchHeld);
		
		// BROADCAST LISTENERS
		Messenger.AddListener("GameOver", StartGameOver);
		Messenger.AddListener("CloseDownGame", CloseDownGame);
		Messenger.AddListener("Pause", Pause);
		Messenger.AddListener("LevelUp", LevelUp);
		
		// Only TimeLimit mode plays its own track, with false; every other mode plays the Relaxed
		// track with true.
		if( AppMain.GameMode == AppMain.GameModes.TimeLimit )
		{
			Music.PlayGameMusic( AppMain.GameModes.TimeLimit, false );
		}
		else
		{
			Music.PlayGameMusic( AppMain.GameModes.Relaxed, true );
		}
	}
	
	// Destroy the cube stuff..
	public void Dispose()
	{	
		// Drops the GameUI reference first; its object is disposed with GOGameUI just below.
		MyGameUI = null;
		
		Console.Write( this + " finished!\n");
		
		GOGameUI.Dispose();
		GOGameUI = null;
		
		GOTutorial.Dispose();
		GOTutorial = null;
		
		// The centre object is disposed before the loop, which then disposes each block object and
		// its parent separately.
		centerGameObject.Dispose();
		centerGameObject = null;
		
		for( int I = 0; I < NumCubes; I++ )
		{
			Cubes[I].gameobject.Dispose();
			Cubes[I] = null;
			
			CubeParents[I].Dispose();
			
			CubeDataList[I].Dispose();
			CubeDataList[I] = null;
		}
		Cubes = null;
		CubeLayout = null;
		CubeDataList = null;
		CollisionToCubeMatrix = null;
		
		FaderGO.Dispose();
		FaderGO = null;
		
		MyEnteredWords.Clear();
		MyEnteredWords = null;

		// Listeners are removed last, so messages can still reach this instance while the objects
		// above are being disposed.
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTap);
		Messenger<TouchInformation>.RemoveListener("TouchRelease", TouchRelease);
		Messenger<TouchInformation>.RemoveListener("TouchHeld", TouchHeld);
		
		Messenger.RemoveListener("GameOver", StartGameOver);
		Messenger.RemoveListener("CloseDownGame", CloseDownGame);
		Messenger.RemoveListener("Pause", Pause);
		
		Messenger.RemoveListener("ARROWTL", ArrowTL);
		Messenger.RemoveListener("ARROWTR", ArrowTR);
		Messenger.RemoveListener("ARROWBL", ArrowBL);
		Messenger.RemoveListener("ARROWBR", ArrowBR);
		Messenger.RemoveListener("BOMB", Bomb);
		Messenger.RemoveListener("MISSILE", Missile);
		Messenger.RemoveListener("SUBMIT", Submit);
		
		Messenger.RemoveListener("LevelUp", LevelUp);
	}

	/// <summary>
	/// Rerolls every letter before changing the level, so the letters change even at the cap. Level
	/// stops at 99: from 99 it goes to 100, is set back to 99, and returns without the
	/// "LevelUpChanged" broadcast or the particles.
	/// </summary>
	public void LevelUp()
	{
		SetCubeLetters();
		
		Level++;
		
		if( Level > 99 )
		{
			Level= 99;
			return;
		}
		else
		{
			Messenger.Broadcast( "LevelUpChanged" );
		}
				
		// Ten particles start at (5, 0, 1.5) and head to points around (1.5, 0, 1.5), shifted on x
		// and z by AppMain.RANDOM_RANGE(3). Red and green are lowered by up to RANDOM_RANGE(50),
		// blue is 0, and the fourth channel is 20.
		Vector3 pos = new Vector3( 5, 0, 1.5f );
		
		for( int p = 0; p < 10; p++ )
		{
			Vector3 pos2 = new Vector3( 1.5f - AppMain.RANDOM_RANGE(3), 0, 1.5f -  AppMain.RANDOM_RANGE(3) );
			
			AppMain.Particle.Spawn(
				pos,
				pos2,
				0.25f + AppMain.RANDOM_RANGE( 0.5f ),
				0.5f + AppMain.RANDOM_RANGE( 1.5f ),
				new ImageColor( 
					255 - (int)AppMain.RANDOM_RANGE( 50.0f ), 
					225 - (int)AppMain.RANDOM_RANGE( 50.0f ),
					0,
					20 )
			);
		}
	}
	
	/// <summary>
	/// Finaliser; only logs.
	/// </summary>
	~cubemanager()
	{
		Console.Write("**** cubemanager Closed\n");
	}
	
	/// <summary>
	/// Draws letter indexes from CubeData.GetRandomLetter until it gets one used fewer than twice
	/// on the current face, then counts it. The counts index a 26-entry array, so GetRandomLetter
	/// must return 0 to 25. The loop ends only while some drawable letter is still under the cap; a
	/// 9-cell face always allows this if at least 5 different letters can be drawn.
	/// </summary>
	private int GetCheckRandomLetter()
	{
		int letter = CubeData.GetRandomLetter();
		
		while( LetterSurfaceArrayCount[ letter ] >= 2 )
		{
			letter = CubeData.GetRandomLetter();
		}
		
		LetterSurfaceArrayCount[ letter ]++;
		return letter;
	}
	
	private void ResetLetterSurfaceArrayCount()
	{
		for( int I = 0; I < 26; I++ )
		{
			LetterSurfaceArrayCount[I] = 0;
		}
	}
	
	/// <summary>
	/// Fills all six outer faces with 9 letters each. The per-letter counts reset before each face,
	/// so the twice-per-face limit does not span faces. Cells are resolved through CubeLayout, so
	/// this also works after rotations, and edge and corner blocks are redrawn once for each face
	/// they carry.
	/// </summary>
	private void SetCubeLetters()
	{
		// TOP LETTERS
		ResetLetterSurfaceArrayCount();
		
		for( int x = 0; x < 3; x++)
		{
			for( int z = 0; z < 3; z++)
			{
				int 		letter = GetCheckRandomLetter();
				
				int 		I = CubeLayout[x,2,z];
				
				CubeDataList[I].SetLetter( Surfaces.Top, letter );
					
				int 		W = GetIndexNumber( x, 2, z );
				
				Cubes[W].UpdateLetters( CubeDataList[I] );


			}
		}
		
		// BOTTOM LETTERS
		ResetLetterSurfaceArrayCount();
		
		for( int x = 0; x < 3; x++)
		{
			for( int z = 0; z < 3; z++)
			{
				int 		letter = GetCheckRandomLetter();
					
				int 		I = CubeLayout[x,0,z];
					
				CubeDataList[I].SetLetter( Surfaces.Bottom, letter );

				int 		W = GetIndexNumber( x, 0, z );
				
				Cubes[W].UpdateLetters( CubeDataList[I] );

			}
		}
		
		// LEFT LETTERS
		ResetLetterSurfaceArrayCount();
		
		for( int y = 0; y < 3; y++)
		{
			for( int z = 0; z < 3; z++)
			{
				int 		letter = GetCheckRandomLetter();
					
				int 		I = CubeLayout[0,y,z];

				CubeDataList[I].SetLetter( Surfaces.Left, letter );
					
				int 		W = GetIndexNumber( 0, y, z );
				
				Cubes[W].UpdateLetters( CubeDataList[I] );


			}
		}
		
		// RIGHT LETTERS
		ResetLetterSurfaceArrayCount();
		
		for( int y = 0; y < 3; y++)
		{
			for( int z = 0; z < 3; z++)
			{
				int 		letter = GetCheckRandomLetter();
					
				int 		I = CubeLayout[2,y,z];

				CubeDataList[I].SetLetter( Surfaces.Right, letter );
					
				int 		W = GetIndexNumber( 2, y, z );
					
				Cubes[W].UpdateLetters( CubeDataList[I] );


			}
		}
		
		// FRONT LETTERS
		ResetLetterSurfaceArrayCount();
		
		for( int x = 0; x < 3; x++)
		{
			for( int y = 0; y < 3; y++)
			{
				int 		letter = GetCheckRandomLetter();
					
				int 		I = CubeLayout[x,y,2];

				CubeDataList[I].SetLetter( Surfaces.Front, letter );
					
				int 		W = GetIndexNumber( x, y, 2 );
					
				Cubes[W].UpdateLetters( CubeDataList[I] );


			}
		}
		
		// BACK LETTERS
		ResetLetterSurfaceArrayCount();
		
		for( int x = 0; x < 3; x++)
		{
			for( int y = 0; y < 3; y++)
			{
				int 		letter = GetCheckRandomLetter();
					
				int 		I = CubeLayout[x,y,0];

				CubeDataList[I].SetLetter( Surfaces.Back, letter );
					
				int 		W = GetIndexNumber( x, y, 0 );
					
				Cubes[W].UpdateLetters( CubeDataList[I] );

			}
		}
	}
	
	/// <summary>
	/// Sends the app back to the front end; Dispose is not called here.
	/// </summary>
	private void CloseDownGame()
	{
		AppMain.SwitchHighLevelMode( AppMain.HighLevelModes.Frontend);
	}
	
	/// <summary>
	/// Only sets the flag. TouchTap and TouchRelease (reading it through AppMain.CubeManager) and
	/// CheckForShake stop acting once it is true.
	/// </summary>
	private void StartGameOver()
	{
		GameIsOver = true;
	}
	
	/// <summary>
	/// Toggles pause. Either way, touches are ignored for the next 0.25 s and the new state is
	/// broadcast as "GamePaused". Music mute follows the pause state, also passing the sound
	/// option, and letters are hidden while paused and redrawn on resume.
	/// </summary>
	private void Pause()
	{
		TouchPause = 0.25f;
		
		if( GamePaused )
		{
			Console.Write("Pause OFF\n");
			
			Music.Mute( false, AppMain.OptionSoundOn );
			
			GamePaused = false;
			Time.fixedTime = 1;
			
			HideCube( false );
		}
		else
		{
			Console.Write("Pause ON\n");
			
			Music.Mute( true, AppMain.OptionSoundOn );
			
			GamePaused = true;
			Time.fixedTime = 0;	
			
			HideCube( true );
		}
		
		Messenger<bool>.Broadcast("GamePaused", GamePaused );
	}
	
	/// <summary>
	/// Turns a touch into a collision id by looking it up in a 480x272 map. TI.Position runs from
	/// -0.5 to 0.5 with y growing upward, so it is shifted, scaled and flipped to pixel rows
	/// counted from the top. The centre (0,0) gives pixel (240,136) and entry 136*480 + 240 =
	/// 65520; (-0.5, 0.5) gives entry 0.
	/// </summary>
	private int GetCubeCollisionHit( TouchInformation TI )
	{
		float			ScreenWidth = 480.0f;
		float			ScreenHeight = 272.0f;
		
		int 			TouchX = (int)((TI.Position.X + 0.5f)*ScreenWidth);
	
		int 			TouchY = (int)((1.0f - (TI.Position.Y + 0.5f))*ScreenHeight);
		
		// Clamps to the map so touches at or past the screen edge still read a valid entry; for
		// example, X = 0.5 gives 480, which is stored as 479.
		if( TouchY < 0 )
		{
			TouchY = 0;
		}
		
		if( TouchY >= (int)ScreenHeight )
		{
			TouchY = (int)ScreenHeight-1;
		}
		
		if( TouchX < 0 )
		{
			TouchX = 0;
		}
		
		if( TouchX >= (int)ScreenWidth )
		{
			TouchX = (int)ScreenWidth-1;
		}
		
		return CollisionData.Data[ (TouchY * (int)ScreenWidth) + TouchX ];
	}
	
	/// <summary>
	/// Only records where the touch started; letters are picked and slices turned in TouchRelease.
	/// Does nothing during TouchPause, after game over or while paused.
	/// </summary>
	private void TouchTap( TouchInformation TI )
	{
		if( TouchPause > 0 )
		{
			return;
		}
		
		if( AppMain.CubeManager.GameIsOver )
		{
			return;
		}
		
		if( GamePaused == true )
		{
			return;
		}
		
		TouchTime = Time.time;
		// Cleared first, so a touch off the cube keeps no face from an earlier touch.
		TouchSurface = Surfaces.None;
		TouchPoint = TI.Position;
		
		int 			x = GetCubeCollisionHit( TI );
		
		// ROTATE IF THERE IS NO COLLISION DATA FOR THIS TOUCH..
		if( x == 27 )
		{
			TouchCubeRotateMode = true;
			return;
		}
		
		TouchCubeRotateMode = false;
		
		// Saves the face and cell for the slice turn TouchRelease may make.
		TouchSurface = CollisionToCubeMatrix[ x ].surface;
		TouchPositionX = CollisionToCubeMatrix[ x ].x;
		TouchPositionY = CollisionToCubeMatrix[ x ].y;
		TouchPositionZ = CollisionToCubeMatrix[ x ].z;
		
		Console.Write( TouchSurface + "\n" );
	}
	
	private void TouchHeld( TouchInformation TI )
	{
	
	}
	
	/// <summary>
	/// Resolves a touch as a tap or a swipe. It is a tap when the touch lasted under 0.1 s or moved
	/// less than 0.05 (squared length 0.0025) and the release lands on a block; that block's face
	/// is then selected. Otherwise, a touch that began off the cube turns the whole cube, and one
	/// that began on a face turns one slice through the saved cell. Each slice turn plays a sound
	/// and rechecks the selection with CheckLetterLine.
	/// </summary>
	private void TouchRelease( TouchInformation TI )
	{
		if( TouchPause > 0 )
		{
			return;
		}
		
		if( AppMain.CubeManager.GameIsOver )
		{
			return;
		}
		
		if( GamePaused == true )
		{
			return;
		}

		// Uses the release point, not the start point, as the tap target.
		int 			x = GetCubeCollisionHit( TI );
		
		Vector2 		diff = TI.Position - TouchPoint;
		
		float			len = diff.LengthSquared();
		
		float			dif = Time.time - TouchTime;
		
		Console.Write( diff.ToString() + " " + len.ToString() + " " + dif.ToString() + "\n" );
		
		// A quick or short touch released off the cube falls through to the swipe code below.
		if( dif < 0.1f || len < 0.0025f )
		{		
			if( x != 27 )
			{
				
				int 		cx = CollisionToCubeMatrix[ x ].x;
				int 		cy = CollisionToCubeMatrix[ x ].y;
				int 		cz = CollisionToCubeMatrix[ x ].z;
				
				TapLetter( cx, cy, cz, x );
				
				return;
			}
		}
		
		if( TouchCubeRotateMode == true )
		{
			// PREVENT FALSE WIPES
			if( MyGameUI.CheckSwipePanel( TI ) == false )
			{
				return;
			}
			
			// Swipes shorter than 0.05 on both axes do nothing. The larger axis decides the turn:
			// horizontal drags spin around Y, with the direction reversed between the upper half
			// (Position.Y > 0) and the lower half; vertical drags spin around Z left of X = -0.2
			// and around X elsewhere.
			float 		X = FMath.Abs( diff.X );
			float 		Y = FMath.Abs( diff.Y );
			
			if( X > 0.05f || Y > 0.05f )
			{
				if( X > Y )
				{
					Console.Write( TI.Position.Y + " y\n" );
					
					if( TI.Position.Y > 0 )
					{
						if( diff.X < 0 )
						{
							SpinCubeLeft();
						}
						else
						{
							SpinCubeRight();
						}
					}
					else
					{
						if( diff.X > 0 )
						{
							SpinCubeLeft();
						}
						else
						{
							SpinCubeRight();
						}
					}
				}
				else
				{
					if( TI.Position.X < -0.2f )
					{
						// On the left side, a downward drag (diff.Y < 0, since Position.Y grows
						// upward) calls SpinCubeLeftUp.
						if( diff.Y < 0 )
						{
							SpinCubeLeftUp();
						}
						else
						{
							SpinCubeLeftDown();
						}
					}
					else
					{
						if( diff.Y < 0 )
						{
							SpinCubeRightUp();
						}
						else
						{
							SpinCubeRightDown();
						}
					}
				}
			}
		}
		else
		{

			// Z holds the horizontal distance; on Left and Front, a drag with less than 0.05 of it
			// counts as vertical.
			float 	Z = FMath.Abs( diff.X );
			
			switch( TouchSurface )
			{
				// On Top both axes must move. Right and down calls RotateZ(true) on the touched z
				// slice, and left and up calls RotateZ(false). Right and up calls RotateX(true) on
				// the touched x slice, and left and down calls RotateX(false). A drag along only
				// one axis matches none of them.
				case Surfaces.Top:
					if( diff.X > 0 && diff.Y < 0 )
					{
						// RotateLock is passed straight through; when it is nonzero the rotate
						// call returns early, but the sound and CheckLetterLine still run.
						RotateZ( true, TouchPositionZ, RotateLock );
						SFX.Play( SFX.sfx.SingleSpin );
						CheckLetterLine();
					}
					else if( diff.X < 0 && diff.Y > 0 )
					{
						RotateZ( false, TouchPositionZ, RotateLock );
						SFX.Play( SFX.sfx.SingleSpin );
						CheckLetterLine();
					}
					else if( diff.X > 0 && diff.Y > 0 )
					{
						RotateX( true, TouchPositionX, RotateLock );
						SFX.Play( SFX.sfx.SingleSpin );
						CheckLetterLine();
					}
					else if( diff.X < 0 && diff.Y < 0 )
					{
						RotateX( false, TouchPositionX, RotateLock );
						SFX.Play( SFX.sfx.SingleSpin );
						CheckLetterLine();
					}
				break;
					
				case Surfaces.Left:
					// On Left, a near-vertical drag turns the touched z slice (up is false, down
					// is true); otherwise the sign of the horizontal drag turns the touched y
					// slice.
					if( diff.Y > 0 && Z < 0.05f )
					{
						RotateZ( false, TouchPositionZ, RotateLock );
						SFX.Play( SFX.sfx.SingleSpin );
						CheckLetterLine();
					}
					else if( diff.Y < 0 && Z < 0.05f )
					{
						RotateZ( true, TouchPositionZ, RotateLock );
						SFX.Play( SFX.sfx.SingleSpin );
						CheckLetterLine();
					}
					else if( diff.X > 0 )
					{
						RotateY( true, TouchPositionY, RotateLock );
						SFX.Play( SFX.sfx.SingleSpin );
						CheckLetterLine();
					}
					else if( diff.X < 0 )
					{
						RotateY( false, TouchPositionY, RotateLock );
						SFX.Play( SFX.sfx.SingleSpin );
						CheckLetterLine();
					}
				break;
					
				// No CollisionToCubeMatrix entry has the Right face, so a touch never selects this
				// case.
				case Surfaces.Right:
				break;
					
				case Surfaces.Front:
					// Front works like Left but turns the touched x slice for vertical drags, with
					// up as true.
					if( diff.Y > 0 && Z < 0.05f )
					{
						RotateX( true, TouchPositionX, RotateLock );
						SFX.Play( SFX.sfx.SingleSpin );
						CheckLetterLine();
					}
					else if( diff.Y < 0 && Z < 0.05f )
					{
						RotateX( false, TouchPositionX, RotateLock );
						SFX.Play( SFX.sfx.SingleSpin );
						CheckLetterLine();
					}
					else if( diff.X > 0 )
					{
						RotateY( true, TouchPositionY, RotateLock );
						SFX.Play( SFX.sfx.SingleSpin );
						CheckLetterLine();
					}
					else if( diff.X < 0 )
					{
						RotateY( false, TouchPositionY, RotateLock );
						SFX.Play( SFX.sfx.SingleSpin );
						CheckLetterLine();
					}
				break;
					
				default:
				break;
			}
		}
	}
	
	/// <summary>
	/// After a slice turn, checks that every selected face is still next to the one before it. Each
	/// pair is tested with LegalSelection(current, previous), and the first failure wipes the whole
	/// selection with the fail sound and resets the multiplier. With fewer than two letters nothing
	/// can break, so it returns at once.
	/// </summary>
	private void CheckLetterLine()
	{
		bool isLegalMove = true;
		
		if( SelectedSurfaceDataList.Count <= 1 )
		{
			return;
		}
		
		SelectedSurfaceData last = SelectedSurfaceDataList[0];
		
		int count = 0;
		
		foreach( SelectedSurfaceData ssd in SelectedSurfaceDataList )
		{
			if( count >= 1 )
			{
				if( LegalSelection( ssd, last ) == false)
				{
					isLegalMove = false;
					break;
				}

				last = ssd;
			}
			
			count++;
		}

		if( isLegalMove == false )
		{
			WipeAllSelectedLetters();
			
			MultiplerSubmitTime = 100;
			Multipler = 1;
		}

		if( isLegalMove == false)
		{
			Console.Write("ILLEGAL!!!!!!");
		}
		else
		{
			Console.Write("LEGAL!!!!!!");
		}
	}
	
	/// <summary>
	/// Clears the list and the selected flag on all six faces of all 27 blocks, redraws them, plays
	/// the fail sound and broadcasts an empty word. Casting 0 to 5 to Surfaces requires the six
	/// faces to have those enum values.
	/// </summary>
	private void WipeAllSelectedLetters()
	{
		SelectedSurfaceDataList.Clear();
		
		for( int cx = 0; cx < 3; cx++)
		{
			for( int cy = 0; cy < 3; cy++)
			{
				for( int cz = 0; cz < 3; cz++)
				{
					int 		I = CubeLayout[cx,cy,cz];
					
					for( int W = 0; W < 6; W++)
					{
						CubeDataList[I].SetSelected((Surfaces)W, false);
					}
					
					int 		x = GetIndexNumber( cx, cy, cz );
					
					Cubes[x].UpdateLetters( CubeDataList[I] );
				}
			}
		}

		SFX.Play( SFX.sfx.WordFail );
		
		MyWord = "";
		
		Messenger<string>.Broadcast("UpdateWord", MyWord );
	}
	
	/// <summary>
	/// Joins the letters in selection order; an empty selection gives "".
	/// </summary>
	private string BuildWord()
	{
		string 			tmp = "";
		
		foreach( SelectedSurfaceData ssd in SelectedSurfaceDataList )
		{
			tmp += ssd.letter;
		}
		
		return tmp;
	}
	
	/// <summary>
	/// Handles a tap on one face. Tapping a selected face removes it only if it is the last one
	/// selected; tapping an earlier selected face does nothing. Tapping an unselected face appends
	/// it if LegalSelection accepts it next to the last one, and otherwise only plays a sound.
	/// Either change updates the flag in CubeData, redraws the block and broadcasts the new word.
	/// </summary>
	private void TapLetter( int cx, int cy, int cz, int hit )
	{
		int 		x = GetIndexNumber( cx, cy, cz );
		
		int 		I = CubeLayout[cx,cy,cz];
		
		SelectedSurfaceData	ssd;
		
		ssd.cx = cx;
		ssd.cy = cy;
		ssd.cz = cz;
		ssd.DataListIndex = I;
		ssd.letter = CubeDataList[I].GetLetter( CollisionToCubeMatrix[hit].surface );
		ssd.surface = CollisionToCubeMatrix[hit].surface;
		
		// This class sets and clears the selected flags together with the list, so a selected face
		// implies a non-empty list and Count-1 is a valid index here.
		if( CubeDataList[I].IsSurfaceSelected(CollisionToCubeMatrix[hit].surface) == true )
		{
			Console.Write("** DEBUG " + SelectedSurfaceDataList[SelectedSurfaceDataList.Count-1].DataListIndex + " " + I + "\n");
			
			if( 	SelectedSurfaceDataList[SelectedSurfaceDataList.Count-1].DataListIndex == I &&
					SelectedSurfaceDataList[SelectedSurfaceDataList.Count-1].surface == CollisionToCubeMatrix[hit].surface )
			{
				Console.Write("..\n");
				Console.Write(ssd.cx + "\n");
				Console.Write(ssd.cy + "\n");
				Console.Write(ssd.cz + "\n");
				Console.Write(ssd.DataListIndex + "\n");
				Console.Write(ssd.letter + "\n");
				Console.Write(ssd.surface + "\n");
				Console.Write("..\n");
				Console.Write(SelectedSurfaceDataList[SelectedSurfaceDataList.Count-1].cx + "\n");
				Console.Write(SelectedSurfaceDataList[SelectedSurfaceDataList.Count-1].cy + "\n");
				Console.Write(SelectedSurfaceDataList[SelectedSurfaceDataList.Count-1].cz + "\n");
				Console.Write(SelectedSurfaceDataList[SelectedSurfaceDataList.Count-1].DataListIndex + "\n");
				Console.Write(SelectedSurfaceDataList[SelectedSurfaceDataList.Count-1].letter + "\n");
				Console.Write(SelectedSurfaceDataList[SelectedSurfaceDataList.Count-1].surface + "\n");
				Console.Write("..\n");
				

				Console.Write("0 SelectedSurfaceDataList " + SelectedSurfaceDataList.Count + "\n" );

				// List.Remove compares the struct field by field using default value equality and
				// removes the first entry equal in every field, the letter included.
				SelectedSurfaceDataList.Remove( ssd );
				
				Console.Write("1 SelectedSurfaceDataList " + SelectedSurfaceDataList.Count + "\n" );

				CubeDataList[I].SetSelected(CollisionToCubeMatrix[hit].surface, false );
				
				Cubes[x].UpdateLetters( CubeDataList[I] );
				
				SFX.Play( SFX.sfx.LetterUnHighlight );
				
				MyWord = BuildWord();
				
				Messenger<string>.Broadcast("UpdateWord", MyWord );
				
				return;
			}
		}
		else
		{
			// MAKE SURE THE TAP WAS LEGAL!
			if( LegalSelection( ssd ) == false )
			{
				SFX.Play( SFX.sfx.LetterUnHighlight );
				
				return;
			}
			
			// Inserting at Count appends to the end.
			SelectedSurfaceDataList.Insert(SelectedSurfaceDataList.Count, ssd );
			MyWord = BuildWord();
			
			CubeDataList[I].SetSelected(CollisionToCubeMatrix[hit].surface, true );
			
			SFX.Play( SFX.sfx.LetterHighlight );
			
			Cubes[x].UpdateLetters( CubeDataList[I] );
			
			Console.Write(hit +"\n");
			Messenger<string>.Broadcast("UpdateWord", MyWord );
		}

	}
	
	/// <summary>
	/// The first letter of a word may be any face; later ones are checked against the last entry.
	/// </summary>
	private bool LegalSelection( SelectedSurfaceData ssd )
	{
		Console.Write("SelectedSurfaceDataList " + SelectedSurfaceDataList.Count + "\n" );
		if( SelectedSurfaceDataList.Count <= 0 )
		{
			return true;
		}

		int 		I = SelectedSurfaceDataList.Count-1;
		
		SelectedSurfaceData last = SelectedSurfaceDataList[I];
		
		return LegalSelection( ssd, last );
	}

	/// <summary>
	/// Accepts ssd if it is one of the eight faces around last on the face grid: the four straight
	/// steps, then diagonals made by stepping up or down and then left or right. A step past an
	/// edge keeps the cell and switches to the neighbouring face of the same block. For last on Top
	/// at (1,2,1), the accepted Top cells are (1,2,0), (1,2,2), (0,2,1), (2,2,1) and the corners
	/// (0,2,0), (2,2,0), (0,2,2), (2,2,2).
	/// </summary>
	private bool LegalSelection( SelectedSurfaceData ssd, SelectedSurfaceData last )
	{
		// This guard looks at the whole list, not at last; with an empty list any pair passes.
		if( SelectedSurfaceDataList.Count <= 0 )
		{
			return true;
		}
		
		Console.Write("..\n");
		Console.Write(ssd.cx + "\n");
		Console.Write(ssd.cy + "\n");
		Console.Write(ssd.cz + "\n");
		Console.Write(ssd.DataListIndex + "\n");
		Console.Write(ssd.letter + "\n");
		Console.Write(ssd.surface + "\n");
		Console.Write("..\n");

		SelectedSurfaceData up = MoveSSDUp( last );
		
		if( SSDSame( up, ssd ) == true )
		{
			return true;
		}
		
		SelectedSurfaceData down = MoveSSDDown( last );
		
		if( SSDSame( down, ssd ) == true )
		{
			return true;
		}
		
		SelectedSurfaceData left = MoveSSDLeft( last );
		
		if( SSDSame( left, ssd ) == true )
		{
			return true;
		}
		
		SelectedSurfaceData right = MoveSSDRight( last );
		
		if( SSDSame( right, ssd ) == true )
		{
			return true;
		}
		
		// When last is on the Left face with x = 0 and y = 2, the diagonal checks are replaced: it
		// tries two steps up, a step up then down, and a step down then left or right.
		if( last.cx == 0 && last.cy == 2 && last.surface == Surfaces.Left )
		{
			Console.Write("##### SPECIAL CHECK..\n");
			
			SelectedSurfaceData upup = MoveSSDUp( up );
		
			if( SSDSame( upup, ssd ) == true )
			{
				return true;
			}
			
			SelectedSurfaceData downdown = MoveSSDDown( up );
			
			if( SSDSame( downdown, ssd ) == true )
			{
				return true;
			}
			
			SelectedSurfaceData leftleft = MoveSSDLeft( down );
			
			if( SSDSame( leftleft, ssd ) == true )
			{
				return true;
			}
			
			SelectedSurfaceData rightright = MoveSSDRight( down );
			
			if( SSDSame( rightright, ssd ) == true )
			{
				return true;
			}
		}
		else
		{
			Console.Write("##### NORMAL SPECIAL CHECK..\n");
			
			// Diagonal neighbours: one step left or right from the cell above, then the same from
			// the cell below.
			SelectedSurfaceData leftleft = MoveSSDLeft( up );
			
			if( SSDSame( leftleft, ssd ) == true )
			{
				return true;
			}
			
			SelectedSurfaceData rightright = MoveSSDRight( up );
			
			if( SSDSame( rightright, ssd ) == true )
			{
				return true;
			}
			
			SelectedSurfaceData leftleft2 = MoveSSDLeft( down );
			
			if( SSDSame( leftleft2, ssd ) == true )
			{
				return true;
			}
			
			SelectedSurfaceData rightright2 = MoveSSDRight( down );
			
			if( SSDSame( rightright2, ssd ) == true )
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Compares only the cell and the face, ignoring the letter and DataListIndex, so a candidate
	/// built from a grid position matches a stored entry at the same spot.
	/// </summary>
	private bool SSDSame( SelectedSurfaceData A, SelectedSurfaceData B )
	{
		if( A.cx != B.cx )
		{
			return false;
		}
		
		if( A.cy != B.cy )
		{
			return false;
		}	
		
		if( A.cz != B.cz )
		{
			return false;
		}	
		
		if( A.surface != B.surface )
		{
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// One step left on a face's own grid. On Top, Bottom, Front and Back that is x - 1, and at x =
	/// 0 the step moves onto the Left face of the same block; on Left and Right it is z - 1, and
	/// Back is reached at z = 0. For example, Top (0,2,1) becomes Left (0,2,1).
	/// </summary>
	private SelectedSurfaceData MoveSSDLeft( SelectedSurfaceData ssd )
	{
		SelectedSurfaceData 		moved;
		
		moved = ssd;
		
		switch( ssd.surface )
		{
			case Surfaces.Top:
				if( ssd.cx == 0 )
				{
					moved.surface = Surfaces.Left;
				}
				else
				{
					moved.cx -= 1;
				}
			break;
			
			case Surfaces.Bottom:
				if( ssd.cx == 0 )
				{
					moved.surface = Surfaces.Left;
				}
				else
				{
					moved.cx -= 1;
				}			
			break;
			
			case Surfaces.Front:
				if( ssd.cx == 0 )
				{
					moved.surface = Surfaces.Left;
				}
				else
				{
					moved.cx -= 1;
				}	
				break;
			
			case Surfaces.Back:
				if( ssd.cx == 0 )
				{
					moved.surface = Surfaces.Left;
				}
				else
				{
					moved.cx -= 1;
				}				
			break;
			
			case Surfaces.Left:
				if( ssd.cz == 0 )
				{
					moved.surface = Surfaces.Back;
				}
				else
				{
					moved.cz -= 1;
				}			
			break;
			
			case Surfaces.Right:
				if( ssd.cz == 0 )
				{
					moved.surface = Surfaces.Back;
				}
				else
				{
					moved.cz -= 1;
				}				
			break;
		}	

		return moved;
	}
	
	/// <summary>
	/// Mirrors MoveSSDLeft: x + 1 or z + 1, with Right or Front reached at 2. For example, Front
	/// (2,1,2) becomes Right (2,1,2).
	/// </summary>
	private SelectedSurfaceData MoveSSDRight( SelectedSurfaceData ssd )
	{
		SelectedSurfaceData 		moved;
		
		moved = ssd;
		
		switch( ssd.surface )
		{
			case Surfaces.Top:
				if( ssd.cx == 2 )
				{
					moved.surface = Surfaces.Right;
				}
				else
				{
					moved.cx += 1;
				}
			break;
			
			case Surfaces.Bottom:
				if( ssd.cx == 2 )
				{
					moved.surface = Surfaces.Right;
				}
				else
				{
					moved.cx += 1;
				}			
			break;
			
			case Surfaces.Front:
				if( ssd.cx == 2 )
				{
					moved.surface = Surfaces.Right;
				}
				else
				{
					moved.cx += 1;
				}	
				break;
			
			case Surfaces.Back:
				if( ssd.cx == 2 )
				{
					moved.surface = Surfaces.Right;
				}
				else
				{
					moved.cx += 1;
				}				
			break;
			
			case Surfaces.Left:
				if( ssd.cz == 2 )
				{
					moved.surface = Surfaces.Front;
				}
				else
				{
					moved.cz += 1;
				}			
			break;
			
			case Surfaces.Right:
				if( ssd.cz == 2 )
				{
					moved.surface = Surfaces.Front;
				}
				else
				{
					moved.cz += 1;
				}				
			break;
		}	

		return moved;
	}

	/// <summary>
	/// One step up on a face's own grid, leaving the face at its edge. Top moves toward z = 0 and
	/// meets Back, and Bottom moves toward z = 2 and meets Front. Front, Left and Right move to y +
	/// 1 and meet Top, while Back moves to y - 1 and meets Bottom. For example, Front (1,2,2)
	/// becomes Top (1,2,2).
	/// </summary>
	private SelectedSurfaceData MoveSSDUp( SelectedSurfaceData ssd )
	{
		SelectedSurfaceData 		moved;
		
		moved = ssd;
		
		switch( ssd.surface )
		{
			case Surfaces.Top:
				if( ssd.cz == 0 )
				{
					moved.surface = Surfaces.Back;
				}
				else
				{
					moved.cz -= 1;
				}
			break;
			
			case Surfaces.Bottom:
				if( ssd.cz == 2 )
				{
					moved.surface = Surfaces.Front;
				}
				else
				{
					moved.cz += 1;
				}			
			break;
			
			case Surfaces.Front:
				if( ssd.cy == 2 )
				{
					moved.surface = Surfaces.Top;
				}
				else
				{
					moved.cy += 1;
				}	
				break;
			
			case Surfaces.Back:
				if( ssd.cy == 0 )
				{
					moved.surface = Surfaces.Bottom;
				}
				else
				{
					moved.cy -= 1;
				}				
			break;
			
			case Surfaces.Left:
				if( ssd.cy == 2 )
				{
					moved.surface = Surfaces.Top;
				}
				else
				{
					moved.cy += 1;
				}			
			break;
			
			case Surfaces.Right:
				if( ssd.cy == 2 )
				{
					moved.surface = Surfaces.Top;
				}
				else
				{
					moved.cy += 1;
				}						
			break;
		}	

		return moved;
	}

	/// <summary>
	/// The reverse of MoveSSDUp on every face; for example, Top (1,2,2) becomes Front (1,2,2).
	/// </summary>
	private SelectedSurfaceData MoveSSDDown( SelectedSurfaceData ssd )
	{
		SelectedSurfaceData 		moved;
		
		moved = ssd;
		
		switch( ssd.surface )
		{
			case Surfaces.Top:
				if( ssd.cz == 2 )
				{
					moved.surface = Surfaces.Front;
				}
				else
				{
					moved.cz += 1;
				}
			break;
			
			case Surfaces.Bottom:
				if( ssd.cz == 0 )
				{
					moved.surface = Surfaces.Back;
				}
				else
				{
					moved.cz -= 1;
				}			
			break;
			
			case Surfaces.Front:
				if( ssd.cy == 0 )
				{
					moved.surface = Surfaces.Bottom;
				}
				else
				{
					moved.cy -= 1;
				}	
				break;
			
			case Surfaces.Back:
				if( ssd.cy == 2 )
				{
					moved.surface = Surfaces.Top;
				}
				else
				{
					moved.cy += 1;
				}				
			break;
			
			case Surfaces.Left:
				if( ssd.cy == 0 )
				{
					moved.surface = Surfaces.Bottom;
				}
				else
				{
					moved.cy -= 1;
				}			
			break;
			
			case Surfaces.Right:
				if( ssd.cy == 0 )
				{
					moved.surface = Surfaces.Bottom;
				}
				else
				{
					moved.cy -= 1;
				}						
			break;
		}	

		return moved;
	}
	
	private bool IsSurfaceSelected( SelectedSurfaceData ssd )
	{
		int 		x = GetIndexNumber( ssd.cx, ssd.cy, ssd.cz );
		
		int 		I = CubeLayout[ssd.cx,ssd.cy,ssd.cz];
		
		return CubeDataList[I].IsSurfaceSelected( ssd.surface );
	}
	
	/// <summary>
	/// Must run every frame: the shake check first, then the multiplier clock, then the touch-pause
	/// countdown, which stops at 0.
	/// </summary>
	public void Update()
	{
		CheckForShake();
		
		MultiplerSubmitTime += Time.deltaTime;	
		
		if( TouchPause > 0 )
		{
			TouchPause -= Time.deltaTime;
			
			if( TouchPause < 0 )
			{
				TouchPause = 0;
			}
		}
	}
	
	/// <summary>
	/// Counts down ShakeWait before anything else, so the cooldown also runs while paused or after
	/// game over. It then reads motion sensor 0 and shakes when |X| + |Y| + |Z| - 1 exceeds 3. For
	/// example, an acceleration of (0.2, -1.1, 3.0) gives 4.3 - 1 = 3.3 and triggers FaceShake.
	/// </summary>
	private void CheckForShake()
	{
		if( ShakeWait > 0 )
		{
			ShakeWait -= Time.deltaTime;
			
			return;
		}
		
		if( GamePaused == true )
		{
			return;
		}
		
		if( GameIsOver == true )
		{
			return;
		}
		
		Sce.PlayStation.Core.Input.MotionData data = Motion.GetData(0);
		Vector3 Accel = data.Acceleration;
		float total = (FMath.Abs(Accel.X) + FMath.Abs(Accel.Y) + FMath.Abs(Accel.Z)) - 1;
		
		if( total > 3 )
		{
			FaceShake();
		}
	}
	
	/// <summary>
	/// Shuffles visible letters. It does nothing under RotateLock; otherwise it clears the
	/// selection, sends "MissileFlash" to the game UI and sets a 0.5 s cooldown. It then makes 20
	/// swaps, each between two faces chosen at random from the 27 collision-table entries
	/// (Random.Next(27) gives 0 to 26). Only Top, Front and Left letters move, and a face may be
	/// swapped with itself. Each side is read through CubeLayout and redrawn through its fixed
	/// visual slot.
	/// </summary>
	public void FaceShake()
	{
		if( RotateLock != 0 )
		{
			return;
		}
		
		SFX.Play( SFX.sfx.Bomb );

		WipeAllSelectedLetters();
		
		GOGameUI.SendMessage( "MissileFlash" );
		
		ShakeWait = 0.5f;
		
		Console.Write("Shake!\n");

		int TotalLength = CollisionToCubeMatrix.Length;

		for( int I = 0; I < 20; I++ )
		{
			int 			tx = AppMain.MyRandom.Next( TotalLength );
			int 			ty = AppMain.MyRandom.Next( TotalLength );
		
			int 			tcx = CubeLayout[CollisionToCubeMatrix[tx].x,CollisionToCubeMatrix[tx].y,CollisionToCubeMatrix[tx].z];
			int 			scx = CubeLayout[CollisionToCubeMatrix[ty].x,CollisionToCubeMatrix[ty].y,CollisionToCubeMatrix[ty].z];
			
			int 			tempS = CubeDataList[tcx].GetLetterIndex( CollisionToCubeMatrix[tx].surface  );
			int 			tempS2 = CubeDataList[scx].GetLetterIndex( CollisionToCubeMatrix[ty].surface  );
			
			CubeDataList[tcx].SetLetter( CollisionToCubeMatrix[tx].surface , tempS2 );
			CubeDataList[scx].SetLetter( CollisionToCubeMatrix[ty].surface , tempS );
			
			int 		cx = GetIndexNumber( CollisionToCubeMatrix[tx].x, CollisionToCubeMatrix[tx].y , CollisionToCubeMatrix[tx].z );
			
			Cubes[cx].UpdateLetters( CubeDataList[tcx] );
			
			int 		cy = GetIndexNumber( CollisionToCubeMatrix[ty].x, CollisionToCubeMatrix[ty].y , CollisionToCubeMatrix[ty].z );

			Cubes[cy].UpdateLetters( CubeDataList[scx] );
		}
	}
	
	/// <summary>
	/// Whole-cube turns check RotateLock once, then rotate all three layers of one axis with lock
	/// 0. The selection moves with them, and no CheckLetterLine follows. This one turns every y
	/// layer with false.
	/// </summary>
	private void SpinCubeLeft()
	{
		if( RotateLock != 0 )
		{
			return;
		}
		
		SFX.Play( SFX.sfx.Spin );

		RotateY( false, 0, 0 );
		RotateY( false, 1, 0 );
		RotateY( false, 2, 0 );
	}
	
	/// <summary>
	/// Turns every z layer with true.
	/// </summary>
	private void SpinCubeLeftUp()
	{
		if( RotateLock != 0 )
		{
			return;
		}
		
		SFX.Play( SFX.sfx.Spin );

		RotateZ( true, 0, 0 );
		RotateZ( true, 1, 0 );
		RotateZ( true, 2, 0 );
	}
	
	/// <summary>
	/// Turns every z layer with false.
	/// </summary>
	private void SpinCubeLeftDown()
	{
		if( RotateLock != 0 )
		{
			return;
		}
		
		SFX.Play( SFX.sfx.Spin );

		RotateZ( false, 0, 0 );
		RotateZ( false, 1, 0 );
		RotateZ( false, 2, 0 );
	}

	/// <summary>
	/// Turns every x layer with false.
	/// </summary>
	private void SpinCubeRightUp()
	{
		if( RotateLock != 0 )
		{
			return;
		}
		
		SFX.Play( SFX.sfx.Spin );

		RotateX( false, 0, 0 );
		RotateX( false, 1, 0 );
		RotateX( false, 2, 0 );
	}
	
	/// <summary>
	/// Turns every x layer with true.
	/// </summary>
	private void SpinCubeRightDown()
	{
		if( RotateLock != 0 )
		{
			return;
		}
		
		SFX.Play( SFX.sfx.Spin );

		RotateX( true, 0, 0 );
		RotateX( true, 1, 0 );
		RotateX( true, 2, 0 );
	}
	
	/// <summary>
	/// Turns every y layer with true.
	/// </summary>
	private void SpinCubeRight()
	{
		if( RotateLock != 0 )
		{
			return;
		}
		
		SFX.Play( SFX.sfx.Spin );

		RotateY( true, 0, 0 );
		RotateY( true, 1, 0 );
		RotateY( true, 2, 0 );
	}
	
	/// <summary>
	/// Same turn as SpinCubeLeft, for the "ARROWTL" message.
	/// </summary>
	private void ArrowTL()
	{
		if( RotateLock != 0 )
		{
			return;
		}
		
		SFX.Play( SFX.sfx.Spin );

		RotateY( false, 0, 0 );
		RotateY( false, 1, 0 );
		RotateY( false, 2, 0 );
	}
	
	/// <summary>
	/// Same turn as SpinCubeRight.
	/// </summary>
	private void ArrowTR()
	{
		if( RotateLock != 0 )
		{
			return;
		}
		
		SFX.Play( SFX.sfx.Spin );

		RotateY( true, 0, 0 );
		RotateY( true, 1, 0 );
		RotateY( true, 2, 0 );
	}
	
	/// <summary>
	/// Same turn as SpinCubeLeftUp.
	/// </summary>
	private void ArrowBL()
	{
		if( RotateLock != 0 )
		{
			return;
		}
		
		SFX.Play( SFX.sfx.Spin );

		RotateZ( true, 0, 0 );
		RotateZ( true, 1, 0 );
		RotateZ( true, 2, 0 );
	}
	
	/// <summary>
	/// Same turn as SpinCubeRightDown.
	/// </summary>
	private void ArrowBR()
	{
		if( RotateLock != 0 )
		{
			return;
		}
		
		SFX.Play( SFX.sfx.Spin );

		RotateX( true, 0, 0 );
		RotateX( true, 1, 0 );
		RotateX( true, 2, 0 );
	}
	
	/// <summary>
	/// Hides the letters on every block, or redraws them all from their data when hide is false.
	/// </summary>
	private void HideCube( bool hide )
	{
		for( int cx = 0; cx < 3; cx++)
		{
			for( int cy = 0; cy < 3; cy++)
			{
				for( int cz = 0; cz < 3; cz++)
				{
					int 		I = CubeLayout[cx,cy,cz];
					
					int 		x = GetIndexNumber( cx, cy, cz );

					if( hide )
					{
						Cubes[x].HideLetters( CubeDataList[I] );
					}
					else
					{
						Cubes[x].UpdateLetters( CubeDataList[I] );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Does nothing under RotateLock. Otherwise it clears the selection and rerolls the Top letters
	/// of the nine blocks in the y = 2 layer (cy is used as the z coordinate here), drawing them
	/// from CubeData.RandomLetters rather than GetCheckRandomLetter. It then redraws those blocks,
	/// sprays ten particles from (4, 0, 1.5) and broadcasts an empty word.
	/// </summary>
	private void Bomb()
	{
		if( RotateLock != 0 )
		{
			return;
		}
		
		WipeAllSelectedLetters();
		
		for( int cx = 0; cx < 3; cx++)
		{
			for( int cy = 0; cy < 3; cy++)
			{
				int 		I = CubeLayout[cx,2,cy];
				
				CubeDataList[I].RandomLetters( Surfaces.Top );
				
				int 		x = GetIndexNumber( cx, 2, cy );
				
				Cubes[x].UpdateLetters( CubeDataList[I] );
			}
		}
		
		Vector3 pos =  new Vector3( 4, 0, 1.5f );

		for( int p = 0; p < 10; p++ )
		{
			Vector3 pos2 = new Vector3( 1.5f - AppMain.RANDOM_RANGE(3), 0, 1.5f - AppMain.RANDOM_RANGE(3) );
			
			AppMain.Particle.Spawn(
				pos,
				pos2,
				0.25f + AppMain.RANDOM_RANGE( 0.5f ),
				0.5f + AppMain.RANDOM_RANGE(1.5f),
				new ImageColor( 
					255 - (int)AppMain.RANDOM_RANGE( 50.0f ), 
					50 - (int)AppMain.RANDOM_RANGE( 50.0f ),
					255 - (int)AppMain.RANDOM_RANGE( 50.0f ),
					20 )
			);
		}
		
		MyWord = "";
		
		Messenger<string>.Broadcast("UpdateWord", MyWord );
	}
	
	/// <summary>
	/// Hides only the Top letters of the y = 2 layer; BombOff redraws those nine blocks in full.
	/// </summary>
	public void BombOn()
	{
		for( int cx = 0; cx < 3; cx++)
		{
			for( int cy = 0; cy < 3; cy++)
			{
				int 		I = CubeLayout[cx,2,cy];
					
				int 		x = GetIndexNumber( cx, 2, cy );
					
				Cubes[x].HideLetters( CubeDataList[I], Surfaces.Top );
			}
		}
	}
	
	public void BombOff()
	{
		for( int cx = 0; cx < 3; cx++)
		{
			for( int cy = 0; cy < 3; cy++)
			{
				int 		I = CubeLayout[cx,2,cy];
					
				int 		x = GetIndexNumber( cx, 2, cy );
					
				Cubes[x].UpdateLetters( CubeDataList[I] );

			}
		}
	}
	
	/// <summary>
	/// Does nothing under RotateLock. Otherwise it clears the selection, rerolls every face of all
	/// 27 blocks through CubeData.RandomLetters and redraws them. It then sprays ten particles from
	/// (6, 0, 1.5) and broadcasts an empty word.
	/// </summary>
	private void Missile()
	{
		if( RotateLock != 0 )
		{
			return;
		}
		
		WipeAllSelectedLetters();

		for( int cx = 0; cx < 3; cx++)
		{
			for( int cy = 0; cy < 3; cy++)
			{
				for( int cz = 0; cz < 3; cz++)
				{
					int 		I = CubeLayout[cx,cy,cz];
					
					CubeDataList[I].RandomLetters();
					
					int 		x = GetIndexNumber( cx, cy, cz );
					
					Cubes[x].UpdateLetters( CubeDataList[I] );
				}
			}
		}
		
		Vector3 pos = new Vector3( 6, 0, 1.5f );
		
		for( int p = 0; p < 10; p++ )
		{
			Vector3 pos2 = new Vector3( 1.5f - AppMain.RANDOM_RANGE(3), 0, 1.5f - AppMain.RANDOM_RANGE(3) );
			
			AppMain.Particle.Spawn(
				pos,
				pos2,
				0.25f + AppMain.RANDOM_RANGE(0.5f),
				0.5f + AppMain.RANDOM_RANGE(1.5f),
				new ImageColor( 
					255 - (int)AppMain.RANDOM_RANGE( 50.0f ), 
					50 - (int)AppMain.RANDOM_RANGE( 50.0f ),
					255 - (int)AppMain.RANDOM_RANGE( 50.0f ),
					20 )
			);
		}
		
		MyWord = "";
		
		Messenger<string>.Broadcast("UpdateWord", MyWord );
	}
	
	/// <summary>
	/// Hides the whole cube; MissileOff redraws it.
	/// </summary>
	public void MissileOn()
	{
		HideCube( true );
	}
	
	public void MissileOff()
	{
		HideCube( false );
	}
	
	/// <summary>
	/// Scores the current word. An empty word does nothing. Otherwise the selection is cleared
	/// first, without the fail sound, and the word is rejected if the dictionary refuses it or it
	/// was already entered; either rejection resets the multiplier. An accepted word scores
	/// WordToScore for its capped length times the multiplier and is recorded against repeats.
	/// </summary>
	private void Submit()
	{
		if( MyWord.Length == 0 )
		{
			return;
		}
		
		SelectedSurfaceDataList.Clear();
		
		for( int cx = 0; cx < 3; cx++)
		{
			for( int cy = 0; cy < 3; cy++)
			{
				for( int cz = 0; cz < 3; cz++)
				{
					int 		I = CubeLayout[cx,cy,cz];
					
					for( int W = 0; W < 6; W++)
					{
						CubeDataList[I].SetSelected((Surfaces)W, false);
					}
					
					int 		x = GetIndexNumber( cx, cy, cz );
					
					Cubes[x].UpdateLetters( CubeDataList[I] );
					
				}
			}
		}	
		
		if( Dictionary.CheckWord( MyWord ) == false )
		{
			SFX.Play( SFX.sfx.WordFail );
		
			MyWord = "";
			Messenger<string>.Broadcast("UpdateWord", MyWord );
			
			MultiplerSubmitTime = 100;
			Multipler = 1;
			
			return;
		}
		
		if( MyEnteredWords.Contains( MyWord ) )
		{
			SFX.Play( SFX.sfx.WordFail );
			
			MyWord = "";
			Messenger<string>.Broadcast("UpdateWord", MyWord );
			
			MultiplerSubmitTime = 100;
			Multipler = 1;
			
			return;
		}
		
		// A word accepted less than 5 s after the last one raises the multiplier, up to 4; a
		// slower one resets it to 1. Words accepted at 0, 3 and 6 s give multipliers 1, 2 and 3,
		// and a fourth at 12 s goes back to 1.
		if( MultiplerSubmitTime < 5 )
		{
			Multipler++;
			
			if (Multipler > 4)
			{
				Multipler = 4;
			}
		}
		else
		{
			Multipler = 1;
		}
		
		MultiplerSubmitTime = 0;

		Messenger<int>.Broadcast( "DisplayMultiplier", Multipler );
		
		SFX.Play( SFX.sfx.WordCorrect );

		Messenger<string>.Broadcast("AddWordToList", MyWord );

		// For example, "HOUSE" with multiplier 3 has L = 5 and scores 8 * 3 = 24.
		int 		L = MyWord.Length;
		
		
		if (L > 10)
		{
			L = 10;
		}
		
		int 		S = WordToScore[ L ];
		
		S = S * Multipler;
		
		// This word scores exactly 100, replacing the length and multiplier result.
		if( MyWord == "KIRBY" )
		{
			S = 100;
		}

		MyEnteredWords.Add( MyWord );
		
		MyWord = "";
		Messenger<string>.Broadcast("UpdateWord", MyWord );

		Messenger<int>.Broadcast("AddScore", S );

		// THEME - IF THE PLAYER IS DOING WELL, SHOW THEM!
		if( L > 3 || Multipler >= 2 )
		{		
			// L is already capped, so 5 + 2L gives 15 particles for a 5-letter word and at most
			// 25.
			int 	total = 5 + (L*2);
			Vector3 pos = new Vector3( 0, 0, 0);
			
			for( int p = 0; p < total; p++ )
			{
				Vector3 pos2 = new Vector3( 4 - AppMain.RANDOM_RANGE(8), 0, 4 - AppMain.RANDOM_RANGE(8) );
			
				AppMain.Particle.Spawn(
					pos,
					pos2,
					0.5f + AppMain.RANDOM_RANGE( 1.0f ),
					1.0f + AppMain.RANDOM_RANGE( 2.0f ),
					new ImageColor( 
						255 - (int)AppMain.RANDOM_RANGE( 50.0f ), 
						200 - (int)AppMain.RANDOM_RANGE( 50.0f ),
						0,
						20 )
				);
			}
		}
	}
	
	/// <summary>
	/// Fixed visual slot of a cell, with x varying fastest: (2,1,0) is 5, (1,1,1) is 13 and (2,2,2)
	/// is 26. It also equals each cell's starting data index.
	/// </summary>
	private int GetIndexNumber( int x, int y, int z )
	{
		return (z*9) + (y*3) + x;
	}
	
	/// <summary>
	/// Turns the x = row slice a quarter turn, or returns with nothing changed when rlock is
	/// nonzero. The table initial[z, y] is rotated once for true, or three times (a quarter turn
	/// the other way) for false, and written back to CubeLayout. Each block now in the slice has
	/// its data turned and gets a RotateCube script on its visual slot's parent.
	/// </summary>
	private void RotateX( bool Direction, int row, int rlock )
	{
		if( rlock != 0 )
		{
			return;
		}
		
		Console.Write("RotateX\n");
		
		float DegToRad = 0.017453294f;
		
		int[,]			initial = new int[3,3];
		
		for( int I = 0; I < 3; I++)
		{
			for( int W = 0; W < 3; W++)
			{
				initial[I,W] = CubeLayout[ row, W, I ];
			}
		}

		initial = RotateArray( initial );
		
		if( Direction == false )
		{
			initial = RotateArray( initial );
			initial = RotateArray( initial );
		}
		
		// CubeLayout must be written back before the loop below, which reads it to pair each fixed
		// slot with the block that has moved in.
		for( int I = 0; I < 3; I++)
		{
			for( int W = 0; W < 3; W++)
			{
				CubeLayout[ row, W, I ] = initial[I,W];
			}
		}

		for( int I = 0; I < 3; I++)
		{
			for( int W = 0; W < 3; W++)
			{
				int 		x = CubeLayout[row,W,I];
				
				CubeDataList[x].RotateX( Direction );
				
				int 		xx = GetIndexNumber( row, W, I );
				
				RotateCube 		r = new RotateCube();
				
				Cubes[xx].gameobject.transform.parent.gameobject.AddScript( r );
				
				if( Direction )
				{
					r.init( Quaternion.RotationX( 90*DegToRad ), CubeDataList[x], Cubes[xx] );
				}
				else
				{
					r.init( Quaternion.RotationX( -90*DegToRad ), CubeDataList[x], Cubes[xx] );
				}
			}
		}
		
		// Runs after CubeLayout is updated, so the selection search finds blocks in their new
		// cells.
		RotateLastSelectedSurfaceDataX( Direction, row );
	}
	
	/// <summary>
	/// Moves selected entries whose block lies in slice x. Each entry's cell becomes the one its
	/// block now occupies, and its face is mapped through Clock for true or AntiClock for false,
	/// indexed by the face's enum value. Entries outside the slice are left alone.
	/// </summary>
	private void RotateLastSelectedSurfaceDataX( bool Direction, int x )
	{
		Surfaces[]				Clock = new Surfaces[6] {
				Surfaces.Back,  	// 0
				Surfaces.Bottom,    // 1
				Surfaces.Left,		// 2
				Surfaces.Right,		// 3
				Surfaces.Front,		// 4
				Surfaces.Top,		// 5
		};
		
		Surfaces[]				AntiClock = new Surfaces[6] {
				Surfaces.Front,		// 0
				Surfaces.Top,	    // 1
				Surfaces.Left,		// 2
				Surfaces.Right,		// 3
				Surfaces.Back,		// 4
				Surfaces.Bottom,	// 5
		};
		
		// Do we have any surface to rotate?
		if( SelectedSurfaceDataList.Count == 0 )
		{
			return;
		}

		
		for( int I = 0; I < SelectedSurfaceDataList.Count; I++ )
		{
			SelectedSurfaceData 		data;
			
			data = SelectedSurfaceDataList[I];
			
			for( int Y = 0; Y < 3; Y++)
			{
				for( int Z = 0; Z < 3; Z++)
				{
					int 		I2 = CubeLayout[x,Z,Y];
					
					if( data.DataListIndex == I2 )
					{
						data.cx = x;
						data.cy = Z;
						data.cz = Y;
						
						if( Direction )
						{
							data.surface = Clock[ (int)data.surface ];
						}
						else
						{
							data.surface = AntiClock[ (int)data.surface ];
						}
						
						Console.Write("ROT Z" + data.surface.ToString() + " " + data.cx + " " + data.cy + " " + data.cz + "\n");
						
						SelectedSurfaceDataList[I] = data;
	
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Same as the X version but for slice z, except that Clock is used when Direction is false.
	/// </summary>
	private void RotateLastSelectedSurfaceDataZ( bool Direction, int z )
	{
				Surfaces[]				Clock = new Surfaces[6] {
				Surfaces.Right,		// 0
				Surfaces.Front,		// 1
				Surfaces.Bottom,	// 2
				Surfaces.Top,		// 3
				Surfaces.Left,		// 4
				Surfaces.Back,		// 5
		};
		
		Surfaces[]				AntiClock = new Surfaces[6] {
				Surfaces.Left,		// 0
				Surfaces.Front,		// 1
				Surfaces.Top,		// 2
				Surfaces.Bottom,	// 3
				Surfaces.Right,		// 4
				Surfaces.Back,		// 5
		};
		
		// Do we have any surface to rotate?
		if( SelectedSurfaceDataList.Count == 0 )
		{
			return;
		}

		
		for( int I = 0; I < SelectedSurfaceDataList.Count; I++ )
		{
			SelectedSurfaceData 		data;
			
			data = SelectedSurfaceDataList[I];
			
			for( int Y = 0; Y < 3; Y++)
			{
				for( int Z = 0; Z < 3; Z++)
				{
					int 		I2 = CubeLayout[Z,Y,z];
					
					if( data.DataListIndex == I2 )
					{
						data.cx = Z;
						data.cy = Y;
						data.cz = z;
						
						if( !Direction )
						{
							data.surface = Clock[ (int)data.surface ];
						}
						else
						{
							data.surface = AntiClock[ (int)data.surface ];
						}
						
						Console.Write("ROT X " + data.surface.ToString() + " " + data.cx + " " + data.cy + " " + data.cz + "\n");
						
						SelectedSurfaceDataList[I] = data;
	
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Works like RotateX but on the y = row slice, using the table initial[x, z].
	/// </summary>
	private void RotateY( bool Direction, int row, int rlock )
	{
		if( rlock != 0 )
		{
			return;
		}
		
		Console.Write("RotateY\n");
		
		float DegToRad = 0.017453294f;
		
		int[,]			initial = new int[3,3];
		
		for( int I = 0; I < 3; I++)
		{
			for( int W = 0; W < 3; W++)
			{
				initial[I,W] = CubeLayout[ I, row, W ];
			}
		}

		initial = RotateArray( initial );

		if( Direction == false )
		{
			initial = RotateArray( initial );
			initial = RotateArray( initial );
		}
		
		for( int I = 0; I < 3; I++)
		{
			for( int W = 0; W < 3; W++)
			{
				CubeLayout[ I, row, W ] = initial[I,W];
			}
		}

		for( int I = 0; I < 3; I++)
		{
			for( int W = 0; W < 3; W++)
			{
				int 		x = CubeLayout[I,row,W];
				
				CubeDataList[x].RotateY( Direction );
				
				int 		xx = GetIndexNumber( I, row, W );
				
				RotateCube 		r = new RotateCube();
				
				Cubes[xx].gameobject.transform.parent.gameobject.AddScript( r );
				
				if( Direction )
				{
					r.init( Quaternion.RotationY( 90*DegToRad ), CubeDataList[x], Cubes[xx] );
				}
				else
				{
					r.init( Quaternion.RotationY( -90*DegToRad ), CubeDataList[x], Cubes[xx] );
				}
			}
		}
		
		RotateLastSelectedSurfaceDataY( Direction, row );
	}
	
	/// <summary>
	/// Same as the X version but for slice y, except that Clock is used when Direction is false.
	/// </summary>
	private void RotateLastSelectedSurfaceDataY( bool Direction, int y )
	{
		
		Surfaces[]				Clock = new Surfaces[6] {
				Surfaces.Bottom,  	// 0
				Surfaces.Left,	    // 1
				Surfaces.Back,		// 2
				Surfaces.Front,		// 3
				Surfaces.Top,		// 4
				Surfaces.Right,		// 5
		};
		
		Surfaces[]				AntiClock = new Surfaces[6] {
				Surfaces.Bottom,	// 0
				Surfaces.Right,	    // 1
				Surfaces.Front,		// 2
				Surfaces.Back,		// 3
				Surfaces.Top,		// 4
				Surfaces.Left,		// 5
		};
		
		// Do we have any surface to rotate?
		if( SelectedSurfaceDataList.Count == 0 )
		{
			return;
		}

		
		for( int I = 0; I < SelectedSurfaceDataList.Count; I++ )
		{
			SelectedSurfaceData 		data;
			
			data = SelectedSurfaceDataList[I];
			
			for( int Y = 0; Y < 3; Y++)
			{
				for( int Z = 0; Z < 3; Z++)
				{
					int 		I2 = CubeLayout[Z,y,Y];
					
					if( data.DataListIndex == I2 )
					{
						data.cx = Z;
						data.cy = y;
						data.cz = Y;
						
						if( !Direction )
						{
							data.surface = Clock[ (int)data.surface ];
						}
						else
						{
							data.surface = AntiClock[ (int)data.surface ];
						}
						
						SelectedSurfaceDataList[I] = data;
	
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Works like RotateX but on the z = row slice, using initial[x, y]; the quaternion sign is
	/// reversed, so true uses -90 degrees.
	/// </summary>
	private void RotateZ( bool Direction, int row, int rlock )
	{
		if( rlock != 0 )
		{
			return;
		}
		
		Console.Write("RotateZ\n");
		
		float DegToRad = 0.017453294f;
		
		int[,]			initial = new int[3,3];
		
		for( int I = 0; I < 3; I++)
		{
			for( int W = 0; W < 3; W++)
			{
				initial[I,W] = CubeLayout[ I, W, row ];
			}
		}

		initial = RotateArray( initial );

		if( Direction == false )
		{
			initial = RotateArray( initial );
			initial = RotateArray( initial );
		}
		
		for( int I = 0; I < 3; I++)
		{
			for( int W = 0; W < 3; W++)
			{
				CubeLayout[ I, W, row ] = initial[I,W];
			}
		}

		for( int I = 0; I < 3; I++)
		{
			for( int W = 0; W < 3; W++)
			{
				int 		x = CubeLayout[I,W,row];
				
				CubeDataList[x].RotateZ( Direction );
				
				int 		xx = GetIndexNumber( I, W, row );
				
				RotateCube 		r = new RotateCube();
				
				Cubes[xx].gameobject.transform.parent.gameobject.AddScript( r );
				
				if( Direction )
				{
					r.init( Quaternion.RotationZ( -90*DegToRad ), CubeDataList[x], Cubes[xx] );
				}
				else
				{
					r.init( Quaternion.RotationZ( 90*DegToRad ), CubeDataList[x], Cubes[xx] );
				}
			}
		}
		
		RotateLastSelectedSurfaceDataZ( Direction, row );
	}
	
	// Matrix Algorithms
	private int[,] RotateArray( int[,] mat )
	{
		// Quarter turn of a square matrix: element [i,j] moves to [j, s-1-i], so in a 3x3 the
		// corners cycle [0,0] to [0,2] to [2,2] to [2,0] and back. The size is taken from the
		// first dimension only.
		var s = mat.GetUpperBound (0) + 1;
		var tmp = new int[s,s];
		
        for (var i = 0; i <= mat.GetUpperBound (0); ++i)
		{
			for (var j = 0; j <= mat.GetUpperBound (1); ++j)
			{
				tmp[j,s-1-i] = mat[i,j];
			}
		}
		
		return tmp;
	}

	private void UpdateLetters()
	{

	}

	
	/// <summary>
	/// Ignores s and returns RotationTableTop[RotatedToIndex]; valid indexes are 0 to 5.
	/// </summary>
	public LetterRotatation GetCorrectLetterRotation( Surfaces s, int RotatedToIndex )
	{
		return RotationTableTop[RotatedToIndex];
	}
}
