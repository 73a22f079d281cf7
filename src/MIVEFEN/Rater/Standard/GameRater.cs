/*
 * Singleton that holds the rating popup's window object. When no instance exists, it builds one
 * from the "GameRater" resource prefab rather than an empty object, so raterWindow comes already
 * wired from that prefab. The object is kept across scene loads.
 */
using UnityEngine;

namespace MIVEFEN.Rater.Standard
{
	public class GameRater : MonoBehaviour 
	{

        public GameObject raterWindow;

		private static GameRater _instance;

		private static bool applicationIsQuitting = false;
		private static object _lock = new object();


        public static GameRater Instance
        {
            get
            {
                if (applicationIsQuitting)
                {
                    return null;
                }

                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = (GameRater)FindObjectOfType(typeof(GameRater));
                    }

                    // When more than one GameRater exists, the cached instance is returned
                    // untouched.
                    if (FindObjectsOfType(typeof(GameRater)).Length > 1)
                    {
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        GameObject singleton = Instantiate(Resources.Load("GameRater")) as GameObject;
                        _instance = singleton.GetComponent<GameRater>();
                        singleton.name = "(singleton) " + typeof(GameRater).ToString();

                        DontDestroyOnLoad(singleton);
                    }

                    return _instance;
                }
            }
        }

		void OnDestroy()
		{
			// From here on, Instance returns null, and StandardRater's null checks then refuse to
			// show the window.
			applicationIsQuitting = true;
		}
	}
}
