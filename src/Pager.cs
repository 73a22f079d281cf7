/*
 * Shows challenges on horizontally sliding pages, ten per page, and lets the player swipe or step
 * between them. Drags move all page transforms directly and keep actualPage, the fractional page
 * matching the first page's x position, up to date. Releasing snaps to a whole page through
 * SetPage, which runs the SetPageC slide, and short taps are passed on as clicks to the
 * SelectChallengeClick under the pointer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pager : MonoBehaviour
{
	public Camera uiCamera;
    public Transform[] pages;
    public float displacement;
    public float speed;
    public TextMesh pageNumber;

    int currentPage;
    float actualPage;

    void OnEnable()
    {
        SetPage(0);
    }

    /// <summary>
    /// Ten challenges per page, rounded up: 23 challenges give 3 pages.
    /// </summary>
    int numPages { get { return Mathf.CeilToInt(ChallengeModeManager.GetChallengesCount(GameManager.mainMenu.set) / 10f); } }

    public void SetPage(int page)
    {
        if (page < 0)
            page = 0;
        if (page > numPages - 1)
            page = numPages - 1;
        StopAllCoroutines();
        StartCoroutine(SetPageC(page));
    }

    IEnumerator SetPageC(int page)
    {
        Vector3 startPosition = pages[0].position;
        Vector3 displacementV = new Vector3(displacement, 0, 0);
        // Page p puts the first page at x = -p * displacement and each further page one
        // displacement to the right. With displacement 10, page 2 puts the first page at -20, and
        // actualPage ends near 2.
        Vector3 targetPosition = new Vector3(0, 0, 0) + new Vector3(-page * displacement, 0, 0);
        float timer = 0;
        currentPage = page;
        pageNumber.text = (currentPage + 1) + "/" + numPages;
        // Slides until the first page's position matches the target page; each SetPage stops
        // the slide that ran before.
        while (Mathf.Abs(actualPage - currentPage) > 0.01f)
        {

            for(i = 0; i < pages.Length; i++)
                pages[i].localPosition = Vector3.Lerp(startPosition + i * displacementV, targetPosition + i * displacementV, timer);

            // timer is the Lerp fraction and grows by speed per second; Lerp clamps it at 1.
            timer += Time.deltaTime * speed;
            actualPage = -pages[0].position.x / displacement;
            yield return null;
        }
    }

    /// <summary>
    /// With actualPage 1.3, SetPageLeft goes to page 1 and SetPageRight to page 2.
    /// </summary>
    public void SetPageLeft()
    {
        SetPage(Mathf.FloorToInt(actualPage));
    }

    public void SetPageRight()
    {
        SetPage(Mathf.CeilToInt(actualPage));
    }

    public void NextPage()
    {
        SetPage(currentPage + 1);
    }

    public void PrevPage()
    {
        SetPage(currentPage - 1);
    }

    Vector3 lastDeltaPosition;
    float cumulativeDeltaX;

    Vector3 touchPoint;
    Vector3 lastPoint,tmp;
    int i;

	Vector3 startMousePoint;
	float startTime;
    Vector3 translation = Vector3.zero;

	void OnMouseDown()
	{
		RaycastHit[] hits = Physics.RaycastAll(uiCamera.ScreenPointToRay(Input.mousePosition));
		foreach(RaycastHit hit in hits)
		{
			SelectChallengeClick challenge  = hit.collider.GetComponent<SelectChallengeClick>();
			if(challenge != null)
			{
				challenge.SendMessage("OnMouseDown");
				break;
			}
		}

		// OnMouseUp uses this start point and time to decide whether the press was a tap.
		startMousePoint = uiCamera.ScreenToViewportPoint(Input.mousePosition);
		startTime = Time.time;
		cumulativeDeltaX = 0;
		lastPoint = touchPoint = uiCamera.ScreenToWorldPoint(Input.mousePosition);
	}

    void OnMouseDrag()
    {
        tmp = uiCamera.ScreenToWorldPoint(Input.mousePosition);
        lastDeltaPosition = tmp - lastPoint;
        // Earlier movement decays to a third each frame, so the sign follows the latest strokes.
        // For example, deltas of 0.6 then -0.1 give 0.2 - 0.1 = 0.1, which still counts as a
        // rightward drag.
        cumulativeDeltaX = cumulativeDeltaX / 3f + lastDeltaPosition.x;
        lastPoint = tmp;

        translation.x = lastDeltaPosition.x;
        for(i=0; i < pages.Length; i++)
            pages[i].Translate(translation);

        actualPage = -pages[0].position.x / displacement;
    }

    void OnMouseUp()
    {
		// A tap lasts under 0.15 seconds and moves less than 0.05 of the viewport, and it clicks
		// the challenge. Any other release snaps by direction: a rightward (positive) drag goes to
		// the lower page, a leftward one to the higher page.
		if((Time.time - startTime < 0.15f) && (Vector3.Distance(uiCamera.ScreenToViewportPoint(Input.mousePosition), startMousePoint) < 0.05f))
		{
			RaycastHit[] hits = Physics.RaycastAll(uiCamera.ScreenPointToRay(Input.mousePosition));
			foreach(RaycastHit hit in hits)
			{
				SelectChallengeClick challenge  = hit.collider.GetComponent<SelectChallengeClick>();
				if(challenge != null)
				{
					challenge.OnClick();
					break;
				}
			}
		}
		else {
			if (cumulativeDeltaX > 0)
			    SetPageLeft();
		    else
		        SetPageRight();
		}

        // The release is forwarded to the challenge under the pointer in every case, pairing the
        // press sent in OnMouseDown.
        RaycastHit[] hits2 = Physics.RaycastAll(uiCamera.ScreenPointToRay(Input.mousePosition));
        foreach(RaycastHit hit in hits2)
        {
            SelectChallengeClick challenge  = hit.collider.GetComponent<SelectChallengeClick>();
            if(challenge != null)
            {
                challenge.SendMessage("OnMouseUp");
                break;
            }
        }
    }
}
