using UnityEngine;

/// <summary>
/// A pocket: a ball entering its trigger is out and leaves the table.
/// </summary>
public class HolleController : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        BallController ball = other.GetComponent<BallController>();
        if (ball == null || ball.ballIsOut)
            return;

        ball.ballIsOut = true;
        ball.rigidbody.velocity = Vector3.zero;
        ball.transform.position = transform.position + 10 * Vector3.down;

        if (ball.isMain)
            ChallengeModeManager.whiteDown = true;
        if (ChallengeModeManager.challengeMode)
            ChallengeModeManager.OnBallIsOut(ball.id);
    }
}
