/*
 * Keeps play statistics in PlayerPrefs as one pipe-joined string under "SessionInfos". The data
 * loads lazily: each getter calls LoadData while its field is still negative. Every Add method
 * changes a counter and saves at once. gameCounter is not part of the saved string, so it restarts
 * at 0 on each run. bestScore is only read, from the separate key "totalBestScore".
 */
using UnityEngine;

namespace MIVEFEN.Rater.Standard
{
	public static class SessionInfo
	{



		/// <summary>
		/// [sessionCount|gameBalance|wonInARow]
		/// </summary>

		private static bool lastGameWasWon;

        /// <summary>
        /// -1 marks a field as not yet loaded, and the getters test for it.
        /// </summary>
        private static int session = -1;
        private static int gameCounter = -1;
		private static int gameBalance = -1;
		private static int wonInARow = -1;
        private static int bestScore = -1;

        public static int BestScore
        {
            get
            {
                if (bestScore < 0)
                {
                    LoadData();
                }
                return bestScore;
            }
        }

        public static int Session
		{
			get 
			{
				if (session < 0) 
				{
					LoadData();
				}
				return session;
			}
		}

        public static int GameCounter
        {
            get
            {
                if (gameCounter < 0)
                {
                    LoadData();
                }
                return gameCounter;
            }
        }


        public static int GameBalance
		{
			get 
			{
				if (gameBalance < 0) 
				{
					LoadData();
				}
				return gameBalance;
			}
		}

		public static int WonInARow
		{
			get 
			{
				if (wonInARow < 0) 
				{
					LoadData();
				}
				return wonInARow;
			}
		}

		public static void AddSession()
		{
			if (session <= 0) 
			{
				LoadData();
			}
            // First launch with no key: ResetData sets 0, session becomes 1, and "1|0|0" is saved.
            session++;                                                                                      
            Save();
		}

        public static void AddGameCounter()
        {
            if (gameCounter < 0)
            {
                LoadData();
            }
            gameCounter++;
            Save();
        }

		public static void AddGameBalance(EGameplayResult gameplayResult)
		{
            // This runs first so that LoadData has filled all fields before the switch changes
            // them. gameCounter is set to 0 or more only by LoadData or ResetData.
            AddGameCounter();
			switch (gameplayResult) 
			{
			// Win example: balance 2, streak 2 becomes balance 3, streak 3. Loss example: balance
			// 2, streak 2 becomes balance 1, streak 0. Balance is floored at 0.
			case EGameplayResult.won:
				wonInARow ++;
				gameBalance ++;
				lastGameWasWon = true;
				break;
			case EGameplayResult.lost: 
				wonInARow = 0;
				lastGameWasWon = false;
				gameBalance --;
				if (gameBalance < 0) 
				{
					gameBalance = 0;
				}
				break;
			}
			Save ();
		}

		private static void Save()
		{
			PlayerPrefs.SetString("SessionInfos", InfosToString());
			PlayerPrefs.Save ();
		}

		public static string InfosToString()
		{
			// For example, session 5, balance 3 and streak 2 give "5|3|2".
			return string.Format ("{0}|{1}|{2}", session, gameBalance, wonInARow);
		}

		private static void LoadData()
		{
			if (!PlayerPrefs.HasKey("SessionInfos"))
			{
				ResetData();
                return;
			}

			string str = PlayerPrefs.GetString("SessionInfos");
			if (string.IsNullOrEmpty(str))
			{
				ResetData();
                return;
			}

		    string[] splitStr = str.Split('|');
		    // Any saved string without exactly two '|' separators resets every field.
		    if (splitStr == null || splitStr.Length != 3)
		    {
		        ResetData();
		        return;
		    }

		    // A field that fails to parse becomes 0 on its own, and the other fields keep their
		    // parsed values.
		    if (!int.TryParse(splitStr[0], out session))
		    {
		        session = 0;
		    }

		    if (!int.TryParse(splitStr[1], out gameBalance))
		    {
		        gameBalance = 0;
		    }

		    if (!int.TryParse(splitStr[2], out wonInARow))
		    {
		        wonInARow = 0;
		    }

            if (PlayerPrefs.HasKey("totalBestScore"))
            {
                bestScore = PlayerPrefs.GetInt("totalBestScore", 0);
            }


            // A counter already counted in this run is kept when LoadData runs again.
            if (gameCounter < 0)
            {
                gameCounter = 0;
            }
		}
	   
        private static void ResetData()
        {
            session = 0;
            gameCounter = 0;
            gameBalance = 0;
            wonInARow = 0;
            lastGameWasWon = false;
            bestScore = 0;
        }


        public enum EGameplayResult
        {
            won,
            lost,
        }
	}
}
