using System.Linq;
using MIVEFEN.Utils;
using UnityEngine;

/// <summary>
/// The cue on the cue ball: the player's and the computer's shots, and what follows once every
/// ball is at rest.
/// </summary>
public class CueController : MonoBehaviour
{
    [System.Serializable]
    public class CueFSMController
    {
        /// <summary>The cue ball is in hand and may be placed.</summary>
        public bool moveInTable;
    }

    public BallController[] ballControllers;
    public Transform cuePivot;
    public float ballRadius = 0.3f;
    public Vector2 rotationDisplacement;
    public float ballMaxVelocity = 10f;
    public float cueForceValue = 0.6f;
    public AnimationCurve ballAngularVelocityCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public LayerMask wallAndBallMask;
    public LayerMask ballMask;
    public CueFSMController cueFSMController = new CueFSMController();
    public float lastForce;

    public static bool cueAdjusting;

    BallController cueBall;
    Vector3 cueBallSpot;
    bool[] outBeforeShot;
    bool shotInProgress;

    void Awake()
    {
        ChallengeModeManager.cueController = this;
        cueBall = ballControllers.First(b => b.isMain);
        cueBallSpot = cueBall.transform.position;
    }

    void Start()
    {
        // The challenge's count includes the cue ball (id 0); the balls beyond it are left off the table.
        if (ChallengeModeManager.challengeMode)
        {
            foreach (BallController bc in ballControllers)
            {
                if (bc.id < ChallengeModeManager.GetBallsCount())
                    bc.transform.position = ChallengeModeManager.GetBallPosition(bc.id);
                else
                {
                    bc.ballIsOut = true;
                    bc.transform.position = new Vector3(bc.id, -10, 0);
                }
            }
        }
        cuePivot.position = cueBall.transform.position;
    }

    /// <summary>
    /// The shot button: refused while the other player or the computer has the turn.
    /// </summary>
    void Shot()
    {
        if (shotInProgress || (ServerController.serverController && !ServerController.serverController.isMyQueue) || (VsAIModeManager.vsAImode && VsAIModeManager.aiControl))
            return;
        Shoot(cueForceValue);
    }

    public void AICueControl(Vector3 point, float force)
    {
        cuePivot.LookAt(new Vector3(point.x, cuePivot.position.y, point.z));
        Shoot(force);
    }

    public void AIMoveBall(Vector3 position)
    {
        cueBall.transform.position = new Vector3(position.x, cueBallSpot.y, position.z);
        cuePivot.position = cueBall.transform.position;
        cueFSMController.moveInTable = false;
    }

    void Shoot(float force)
    {
        lastForce = force;
        outBeforeShot = ballControllers.Select(b => b.ballIsOut).ToArray();
        cueFSMController.moveInTable = false;
        cueBall.rigidbody.velocity = ballMaxVelocity * force * VectorOperator.getProjectXZ(cuePivot.forward, true);
        shotInProgress = true;
    }

    void Update()
    {
        if (!shotInProgress || ballControllers.Any(b => !b.rigidbody.IsSleeping()))
            return;
        shotInProgress = false;

        bool pottedObjectBall = false, pottedBlack = false;
        for (int i = 0; i < ballControllers.Length; i++)
        {
            bool potted = !ballControllers[i].isMain && ballControllers[i].ballIsOut && !outBeforeShot[i];
            pottedObjectBall |= potted;
            pottedBlack |= potted && ballControllers[i].ballType == BallController.BallType.black;
        }
        // The shooter keeps the turn only for an object ball potted without the cue ball.
        bool keepTurn = pottedObjectBall && !cueBall.ballIsOut;
        // The black wins when it was the last object ball and the cue ball stayed on the table.
        bool shooterWins = ballControllers.All(b => b.isMain || b.ballIsOut) && !cueBall.ballIsOut;

        if (cueBall.ballIsOut)
        {
            cueBall.ballIsOut = false;
            cueBall.transform.position = cueBallSpot;
            cueFSMController.moveInTable = true;
        }
        cuePivot.position = cueBall.transform.position;

        if (ChallengeModeManager.challengeMode)
            ChallengeModeManager.OnAfterShot();
        else if (VsAIModeManager.vsAImode && pottedBlack)
            EndVsComputer(shooterWins != VsAIModeManager.aiControl);
        else if (VsAIModeManager.vsAImode)
        {
            // The black is the last ball: the computer plays it once every other object ball is out.
            if (ballControllers.All(b => b.isMain || b.ballIsOut || b.ballType == BallController.BallType.black))
                AIBase.aiBallType = (int)BallController.BallType.black;
            VsAIModeManager.instance.ChangeQueue(keepTurn != VsAIModeManager.aiControl);
        }
    }

    /// <summary>
    /// Shows the result from the player's side: Play Again starts a new game at the same level, the
    /// other button returns to the main menu.
    /// </summary>
    void EndVsComputer(bool playerWon)
    {
        PopupController.WinLoosePopup(playerWon, confirm =>
        {
            AIBase.aiBallType = (int)BallController.BallType.NoneBall;
            VsAIModeManager.aiControl = false;
            ElevelName level = confirm ? ElevelName.Game : ElevelName.GameStart;
            System.Action onLoad = confirm ? null : GameManager.mainMenu.ShowMainMenu;
            if (playerWon)
                GameStarterAndEnder.Instance.WonGame(level, onLoad);
            else
                GameStarterAndEnder.Instance.LostGame(level, onLoad);
        });
    }
}
