/*
 * Aims the cue at the first ball that is not the cue ball, not flagged out, and matches
 * aiBallType. With NoneBall any ball but the black qualifies. The black qualifies only when it is
 * the AI's type.
 */
using UnityEngine;

public class AIBase : MonoBehaviour 
{
	public CueController cueController;
	public static int aiBallType;
	
	public virtual void Shot()
	{
		foreach (var item in cueController.ballControllers) 
		{				
			if (item.ballType == BallController.BallType.cb) 
			{
				continue;
			}
			if(item.ballIsOut || (item.ballType == BallController.BallType.black && aiBallType != 
				(int)BallController.BallType.black))
			{
				continue;
			}
			if((int)item.ballType == aiBallType || aiBallType == (int)BallController.BallType.NoneBall)
			{				
				cueController.AICueControl(item.transform.position, 1.0f);
				return;
			}
		}
	}
}
