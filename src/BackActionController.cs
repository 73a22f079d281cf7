/*
 * Keeps a static stack of back-button handlers, newest first. Register puts a handler at the front
 * and ignores one already present. BackAction calls only the front handler and returns whether
 * there was one. It never removes that handler, so each handler must unregister itself or it runs
 * on every back press. The list is static, so it outlives scenes and any instance.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class BackActionController : MonoBehaviour {

 
	private static bool applicationIsQuitting = false;
	private static object _lock = new object();

	public static BackActionController Instance
	{
		get
		{
			if (applicationIsQuitting) {
				return null;
			}

			lock(_lock)
			{
				if (_instance == null)
				{
					_instance = (BackActionController)FindObjectOfType(typeof(BackActionController));
				}
					
				// When several instances exist, the cached one is returned and no new object is
				// made.
				if (FindObjectsOfType(typeof(BackActionController)).Length > 1)
				{
					return _instance;
				}

				if (_instance == null)
				{
					GameObject singleton = new GameObject();
					_instance = singleton.AddComponent<BackActionController>();
					singleton.name = "(singleton) " + typeof(BackActionController).ToString();

					DontDestroyOnLoad(singleton);
				}
					
				return _instance;
			}
		}
	}
	private static BackActionController _instance;

	void OnDestroy(){
		// After this object is destroyed, Instance returns null for the rest of the run instead of
		// building a fresh singleton object.
		applicationIsQuitting = true ;
	}


	static IList<Action> backActions = new List<Action> ();


	public static void RegisterBackAction(Action item){
		// Contains compares delegates by method and target, so registering the same method of the
		// same object twice adds it only once.
		if (backActions.Contains (item))
			return;
		backActions.Insert (0,item);
	}

	public static void UnregisterBackAction(Action item){
		if (backActions.Contains (item)) {
			backActions.Remove (item);
		}
	}

	public static bool BackAction(){
		if (backActions.Count > 0) {
			backActions [0].Invoke ();
			return true;
		}
		return false;
	}

	public static void CleanActions(){
		// The list is replaced, not cleared in place, which drops every registered handler.
		backActions = new List<Action> ();
	}
}
