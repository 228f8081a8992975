/*
 * Turns raw touch input into named broadcasts. Update reads touch device 0 and, for each point,
 * wraps its ID and X,Y in a new TouchInformation. It sends that through Messenger under a name
 * chosen by the point's status: Down maps to TouchTap, Move to TouchHeld, and both Up and Canceled
 * to TouchRelease.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;

public class TouchInformation
{
	public Vector2 Position;	
	/// <summary>
	/// The platform's touch ID, which lets listeners pair a release with the tap that started it.
	/// </summary>
	public int TouchNumber;
	/// <summary>
	/// Starts false on every new event object; nothing here sets it to true.
	/// </summary>
	public bool used = false;
		
	public TouchInformation(int number,float x, float y)
	{
		Position.X = x;
		Position.Y = y;
		TouchNumber = number;
		used = false;		
	}		
}

public class inputcontroller
{
	public static void Update()
	{
		// Each entry is one touch point with its status; any status not handled below is ignored.
		var touchData = Touch.GetData(0);		
		
		if (touchData.Count > 0)
		{
		foreach (var data in touchData)
			switch(data.Status)
			{
			case TouchStatus.Down:
				TouchTap(data.ID,data.X,data.Y);
				break;
			case TouchStatus.Move:
				TouchHeld(data.ID,data.X,data.Y);
				break;
			case TouchStatus.Up:
				TouchRelease(data.ID,data.X,data.Y);
				break;
			// A canceled touch is sent as a release, so listeners treat an interrupted touch as
			// ended.
			case TouchStatus.Canceled:
				TouchRelease(data.ID,data.X,data.Y);
				break;
			default:
				break;
			}
		}
	}

	
	private static void TouchTap(int num, float X, float Y)
	{
		// A new object for each event, so a handler that keeps or changes it does not affect other
		// events.
		TouchInformation info = new TouchInformation(num,X,Y);
		Messenger<TouchInformation>.Broadcast("TouchTap",info);
	}
	
	private static void TouchRelease(int num, float X, float Y)
	{
		TouchInformation info = new TouchInformation(num,X,Y);
		Messenger<TouchInformation>.Broadcast("TouchRelease",info);
	}
	
	private static void TouchHeld(int num, float X, float Y)
	{
		TouchInformation info = new TouchInformation(num,X,Y);
		Messenger<TouchInformation>.Broadcast("TouchHeld",info);
	}
}
