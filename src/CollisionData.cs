/// <summary>
/// Holds one static byte array, Data, shared program-wide; instances hold nothing.
/// </summary>
public class CollisionData
{
	public static byte[] Data;
	
	public CollisionData ()
	{
		
	}
}
