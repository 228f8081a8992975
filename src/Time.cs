using System;
using System.Diagnostics;

/// <summary>
/// Frame timing. RealdeltaTime is the wall-clock length of the last frame; deltaTime is that scaled
/// by fixedTime, which pause sets to 0 so game timers stop.
/// </summary>
public class Time
{
	public static float deltaTime;
	public static float RealdeltaTime;
	public static float time;
	public static float fixedTime = 1;

	/// <summary>
	/// The clock in seconds that Update reads.
	/// </summary>
	static Stopwatch Clock = Stopwatch.StartNew();
	public static Func<double> Now = () => Clock.Elapsed.TotalSeconds;

	static double LastNow = -1;

	public static void Update()
	{
		double now = Now();
		RealdeltaTime = LastNow < 0 ? 0.0f : (float)(now - LastNow);
		LastNow = now;
		deltaTime = RealdeltaTime * fixedTime;
		time += deltaTime;
	}
}
