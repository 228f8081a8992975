/// <summary>
/// Holds integer x, y and z coordinates with a surface, plus an integer letter value that the
/// constructor leaves at zero.
/// </summary>
public class CubeMatrixVector
{
	public int x;
	public int y;
	public int z;
	
	public int letter;
	
	public Surfaces surface;
	
	public CubeMatrixVector(int _x, int _y, int _z, Surfaces sur)
	{
		x = _x;
		y = _y;
		z = _z;
		surface = sur;
	}
}
