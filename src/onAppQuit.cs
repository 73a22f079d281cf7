/*
 * Saves PlayerPrefs on quit, and on both pause and resume.
 */
using UnityEngine;

public class onAppQuit : MonoBehaviour 
{

	void OnApplicationPause(bool pause)
	{
	    PlayerPrefs.Save();
	}

	void OnApplicationQuit()
	{
		PlayerPrefs.Save();
	}
}
