/*
 * Plays one background track at a time through static state, fading volume toward a target and
 * swapping tracks only once the current one is silent. The constructor must run first; it starts
 * the looping menu track at volume 0. PlayGameMusic and PlayMenuMusic queue Nextbgm and request
 * silence; Update, called each frame, moves VolumeIs toward VolumeWant and performs the swap at
 * exactly zero. offtime stops the timed track after a set time.
 */
using System;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Input;

public class Music
{
	static Bgm bgm;
	static Bgm Nextbgm;
	static BgmPlayer bgmPlayer;
	static float VolumeWant = 1.0f;
	static float VolumeIs = 0.0f;
	static bool StartNextTrack = false;
	static bool NextLoop = true;
	static float offtime = -1f;

	public Music()
	{
		bgm = new Bgm("/Application/Resources/Audio/MUSIC/menu.mp3");
		bgmPlayer = bgm.CreatePlayer();
		bgmPlayer.Loop = true;
		bgmPlayer.Volume = 0.0f;
		bgmPlayer.Play();
		offtime = -1f;
		VolumeIs = 0.0f;
		if (AppMain.OptionSoundOn)
			VolumeWant = 1.0f;
		else
			VolumeWant = 0.0f;
	}

	~Music()
	{
		Console.Write("Music Closing\n");
		bgmPlayer.Dispose();
		bgmPlayer = null;
		bgm.Dispose();
		bgm = null;
	}

	public static void PlayGameMusic(AppMain.GameModes mode,bool Looped)
	{
		NextLoop = Looped;
		offtime = -1f;
		if (Nextbgm != null) Nextbgm.Dispose();
		if (mode == AppMain.GameModes.Relaxed)
			Nextbgm = new Bgm("/Application/Resources/Audio/MUSIC/Relaxed.mp3");
		else
		{
			Nextbgm = new Bgm("/Application/Resources/Audio/MUSIC/Timed.mp3");
			// The countdown starts now, so the fade-out of the old track counts toward the 123
			// seconds.
			offtime = 123f;
		}
		VolumeWant = 0.0f;
		StartNextTrack = true;
	}

	public static void PlayMenuMusic()
	{
		if (Nextbgm != null) Nextbgm.Dispose();
		Nextbgm = new Bgm("/Application/Resources/Audio/MUSIC/menu.mp3");
		NextLoop = true;
		offtime = -1f;
		VolumeWant = 0;
		StartNextTrack = true;
	}

	public static void FadeOff()
	{
		VolumeWant = 0.0f;
	}

	public static void UpdateMusic(bool on)
	{
		if (on == true)
			VolumeWant = 1.0f;
		else
		 VolumeWant = 0.0f;
	}

	public static void Mute(bool on,bool GlobalOption)
	{
		// A false GlobalOption mutes whatever on says, e.g. Mute(false,false) mutes.
		if (GlobalOption == false)
			on = true;
		if (on)
		{
			Console.Write("Mute on\n");
			VolumeWant = 0.0f;
		}
		else
		{
			Console.Write("Mute off\n");
			VolumeWant = 1.0f;
		}
	}

	public static void Update()
	{
		if (offtime > 0f)
		{
			offtime -= Time.RealdeltaTime;
			Console.Write("Music Time "+offtime+"\n");
			if (offtime < 0f)
			{
				bgmPlayer.Volume = 0.0f;
				VolumeIs = 0.0f;
				bgmPlayer.Stop();
			}
		}
		if (VolumeIs != VolumeWant)
		{
			if (VolumeIs > VolumeWant)
			{
				// Volume moves by real elapsed seconds, so a full fade between 0 and 1 takes about
				// one second.
				VolumeIs -= Time.RealdeltaTime;
				if (VolumeIs < VolumeWant)
					VolumeIs = VolumeWant;
			}
			else
			{
				VolumeIs += Time.RealdeltaTime;
				if (VolumeIs >= VolumeWant)
					VolumeIs = VolumeWant;
			}
			bgmPlayer.Volume = VolumeIs;
		}
		// Raising VolumeWant before silence is reached postpones the swap, since it needs VolumeIs
		// to hit 0.
		if ((VolumeIs == 0f) && (StartNextTrack == true))
		{
			StartNextTrack = false;
			bgmPlayer.Dispose();
			bgm.Dispose();
			bgm = Nextbgm;
			Nextbgm = null;
			bgmPlayer = bgm.CreatePlayer();
			bgmPlayer.Loop = NextLoop;
			bgmPlayer.Volume = 0.0f;
			bgmPlayer.Play();
			VolumeIs = 0.0f;
			if (AppMain.OptionSoundOn)
				VolumeWant = 1.0f;
			else
				VolumeWant = 0.0f;
		}
	}
}
