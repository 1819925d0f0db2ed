using UnityEngine;

public static class Utility
{
	// The pointer's position on the screen; a touch moves it as the mouse does.
	public static Vector3 touchPosition()
	{
		return Input.mousePosition;
	}
}
