/*
 * Holds one particle's state, with start scale and start age kept beside the current values; Clear
 * zeroes every field, colour included.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.UI;

public class sParticle
{
	public	Vector3 position;
	public	Vector3	velocity;
	public	float scale;
	public	ImageColor color;

	public	float 	scaleStart;
	
	public	float age;								// counts down
	public	float ageStart;
	
	public void Clear()
	{
		position = Vector3.Zero;
		velocity = Vector3.Zero;
		scale = 0.0f;
		scaleStart=0.0f;
		age = 0.0f;
		ageStart = 0.0f;
		color.R=color.G=color.B=color.A=0;
	}
}
