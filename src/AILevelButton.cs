/*
 * A mouse release on this object copies its inspector level into the shared static selectedLevel.
 */
using UnityEngine;

public class AILevelButton : MonoBehaviour 
{
	public static int selectedLevel = 4;

	[Range(0, 4)]
	public int level;

	void OnMouseUp()
	{
		selectedLevel = level;
	}
}
