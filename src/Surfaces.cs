/// <summary>
/// The six faces of a cube; the order is the index of CubeData's surface arrays and of the
/// renderer's face textures.
/// </summary>
public enum Surfaces
{
	Bottom,
	Front,
	Left,
	Right,
	Top,
	Back,
	None,
}

public enum LetterRotatation
{
	R000,
	R090,
	R270,
}
