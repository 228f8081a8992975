/*
 * Animates a game object's local rotation from its current value toward a target, then destroys
 * itself. init must be called once the object is attached, because it reads the transform. Start
 * raises the cube manager's RotateLock and End lowers it; End also sets the rotation back to
 * StartRotation and refreshes the letters through the cube script.
 */
using System;
using Sce.PlayStation.Core;


public class RotateCube : GameObjectLink
{
	public float X = 0;
	public float Y = 0;
	public float Z = 0;
	
	public Quaternion q;
	public Matrix4 m;
	
	private Quaternion StartRotation;
	private Quaternion EndRotation;
	private float t;
	
	private CubeData cubedata;
	private CubeScript cubescript;
	
	
    public override void Start()
	{
		q = Sce.PlayStation.Core.Quaternion.Identity;
		m = Sce.PlayStation.Core.Matrix4.Identity;
		
		AppMain.CubeManager.RotateLock++;
		
	}
	
    public override void End()
	{
		this.gameobject.transform.LocalRotation = StartRotation;
		cubescript.UpdateLetters(cubedata);
		
		cubescript = null;
		cubedata = null;
		
		AppMain.CubeManager.RotateLock--;
		
	}

    public override void Update()
	{
		// to destroy script
		bool done = false;
		
		// At 3.5 per second, t reaches 1 after about 0.29 seconds. It is then clamped, and that
		// frame ends the animation.
		t += 3.5f*Time.deltaTime;
		if(t > 1.0f)
		{
			t = 1.0f;
			done = true;
		}
	
		float st = FMathx.Hermite(0,1,t);
		
		this.gameobject.transform.LocalRotation = Quaternion.Slerp(StartRotation,EndRotation,st);
		
		if(done)
		{
			this.gameobject.transform.LocalRotation.Normalize();
			t = 1.0f;
			this.gameobject.Destroy(this);
		}
    }
	
	public void init(Quaternion q, CubeData cd, CubeScript cs)
	{
		StartRotation = this.gameobject.transform.LocalRotation;
		// The target is q composed with the rotation held at init time.
		EndRotation = q * this.gameobject.transform.LocalRotation;
		cubedata = cd;
		cubescript = cs;
		t = 0;
	}
	
	void Reset()
	{
	}
}
