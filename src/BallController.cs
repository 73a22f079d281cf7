using UnityEngine;

public class BallController : MonoBehaviour
{
    /// <summary>
    /// NoneBall (0) stands for any ball when compared with AIBase.aiBallType.
    /// </summary>
    public enum BallType
    {
        NoneBall = 0,
        solid = 1,
        striped = 2,
        black = 3,
        BlackBall = black,
        cb = 4
    }

    public int id;
    public BallType ballType;
    public bool ballIsOut;
    /// <summary>True for the cue ball.</summary>
    public bool isMain;

    void OnCollisionEnter(Collision collision)
    {
        if (isMain && collision.collider.GetComponent<BallController>() != null)
            ChallengeModeManager.noBallsHit = false;
    }
}
