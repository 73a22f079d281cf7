/*
 * Holds static flags for AI mode. Setting aiControl to true makes the AI for the selected level
 * shoot, through the singleton that Awake sets.
 */
using UnityEngine;
using System.Collections;

public class VsAIModeManager : MonoBehaviour 
{
	public static VsAIModeManager instance = null;

	public AIBase[] _ai;
	AIBase ai
	{
		get
		{
			// The index comes from AILevelButton.selectedLevel, which must lie within _ai.
			return _ai[AILevelButton.selectedLevel];
		}
	}

	private static bool _vsAImode;
	private static bool _aiControl;
	public static bool vsAImode
	{
		get
		{
			return _vsAImode;
		}
		set
		{
			_vsAImode = value;
		}
	}
	public static bool aiControl
	{
		get
		{
			return _aiControl;
		}
		set
		{
			_aiControl = value;
			// This fires on every assignment, so assigning true again triggers another shot.
			OnControlChange();
		}
	}

	public delegate void ChangeQueueDelegate(bool myTurn);

	public static ChangeQueueDelegate OnChangeQueueEvent;

	static void OnControlChange()
	{
		if(aiControl)
		{
			instance.ai.Shot();
		}
	}

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	IEnumerator Start () 
	{
		yield return new WaitForSeconds(0.1f);
		// After a 0.1 s delay, a match that begins in AI mode on the AI's turn gets its first
		// shot.
		if(vsAImode && _aiControl)
			Shot();
	}
	
	public static void Shot()
	{
		if(aiControl)
			instance.ai.Shot();
	}

	public void ChangeQueue(bool myTurn)
	{
		// The AI takes control when it is not the player's turn, and listeners are notified after
		// the change.
		aiControl = !myTurn;
		if(OnChangeQueueEvent != null)
			OnChangeQueueEvent(myTurn);
	}

	public static void ResetChangeQueueEv()
	{
		OnChangeQueueEvent = null;
	}

	// Update is called once per frame
	void Update () 
	{
	}
}
