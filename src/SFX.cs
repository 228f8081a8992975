/*
 * Loads each sound effect once with one player apiece and plays one by enum value when the sound
 * option is on; the constructor must run before Play.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Audio;


public class SFX
{
	/// <summary>
	/// Values index soundName, so the order must match it: aliases reuse an earlier file
	/// (LetterIncorrect is 6, GameOver and Pause are 0), and Bomb continues at 7 through MenuBack
	/// at 10.
	/// </summary>
	public enum sfx {WordCorrect,Spin,SingleSpin,Tick,WordFail,LetterHighlight,LetterUnHighlight,LetterIncorrect = LetterUnHighlight,Bomb,Missile,MenuConfirm,MenuBack,GameOver = WordCorrect, Pause = WordCorrect};

	private static readonly string[] soundName = {"/Application/Resources/Audio/INGAMEFX/word_accepted.wav", "/Application/Resources/Audio/INGAMEFX/slide_right.wav", "/Application/Resources/Audio/INGAMEFX/slide_left.wav", "/Application/Resources/Audio/INGAMEFX/countdown_timer.wav", "/Application/Resources/Audio/INGAMEFX/wrong_word.wav", "/Application/Resources/Audio/INGAMEFX/letter_tap_ok.wav", "/Application/Resources/Audio/INGAMEFX/letter_tap_incorrect.wav", "/Application/Resources/Audio/INGAMEFX/bomb.wav", "/Application/Resources/Audio/INGAMEFX/missile.wav","/Application/Resources/Audio/MENUFX/menu_confirm.wav","/Application/Resources/Audio/MENUFX/menu_back.wav"};
	private static Sound[] sound;
	private static SoundPlayer[] soundPlayer;

	public SFX ()
	{
		sound = new Sound[soundName.Length];
		soundPlayer = new SoundPlayer[soundName.Length];
		for(int i = 0 ; i < soundName.Length ; i ++)
		{
			Console.Write ("Loading "+soundName[i]+"\n");
			sound[i] = new Sound(soundName[i]);
	      soundPlayer[i] = sound[i].CreatePlayer();
	    	}
	  }

	~SFX()
	{
	}

	public static	void Play(SFX.sfx id)
	{
	   // Each effect has a single player, so every call for that effect goes through the same
	   // player.
	   if (AppMain.OptionSoundOn)
	    soundPlayer[(int) id].Play();
	}

}
