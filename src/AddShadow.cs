/*
 * Attaches a shadow to a ball after a short delay, then each frame moves it under the ball and
 * hides it once the ball is out.
 */
using UnityEngine;

public class AddShadow : MonoBehaviour
{
    public Transform shadow;

    Transform sh;
    Renderer shrend;
    BallController bc;

    System.Collections.IEnumerator Start()
    {
        bc = GetComponent<BallController>();
        yield return new WaitForSeconds(0.1f);
        Transform tr = Instantiate(shadow, transform.position, Quaternion.identity) as Transform;
        tr.parent = transform.parent;
        // The ball and the shadow child are now both under the new instance, so their local
        // positions share one frame.
        transform.parent = tr;

        foreach (Transform t in tr)
        {
            if (t.name == "shadow")
            {
                sh = t;
                shrend = sh.GetComponentInChildren<Renderer>();
                break;
            }
        }
    }

    void Update()
    {
        if (!sh)
            return;

        if (bc.isMain)
        {
            if (bc.ballIsOut)
                shrend.renderer.enabled = false;
            else
                shrend.renderer.enabled = true;
        }
        else
        {
            // A non-main ball loses its shadow for good, because nothing here reactivates it.
            if (bc.ballIsOut)
                sh.gameObject.SetActive(false);
        }

        sh.localPosition = transform.localPosition;
    }
}
