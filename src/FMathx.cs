public class FMathx
{
	/// <summary>
	/// Eases from a to b as t goes from 0 to 1, slow at both ends.
	/// </summary>
	public static float Hermite(float a, float b, float t)
	{
		return a + (b - a) * t * t * (3.0f - 2.0f * t);
	}
}
