/*
 * Switches the in-game prize display between coin-prize mode and challenge mode, where a
 * shots-left counter replaces the prize. The instance is found by the prizeetc tag on first use
 * and then cached, and Start applies the mode that ChallengeModeManager reports.
 */
using System;
using UnityEngine;

public class PrizeShotsGUIManager : MonoBehaviour
{
    static PrizeShotsGUIManager _instance;
    public GameObject text;
    public GameObject otherText;
    public GameObject coin;
    public GameObject prize;
    public TextMesh shots;

    public static PrizeShotsGUIManager instance
    {
        get
        {
            if (_instance == null)
                _instance = GameObject.FindWithTag("prizeetc").GetComponent<PrizeShotsGUIManager>();
            return _instance;
        }
    }

    void Start()
    {
        SetChallengeMode(ChallengeModeManager.challengeMode);
    }

    public void SetShots(int value)
    {
        // Any exception while setting the text, such as one from a null shots reference, is
        // ignored.
        try{
            shots.text = "Shots left: " + value.ToString();
        }catch(Exception){

        }
    }

    public void SetChallengeMode(bool value)
    {
        if(value){
            text.SetActive(false);
            coin.SetActive(false);
            prize.SetActive(false);
            otherText.SetActive(true);

            // Challenge mode shows otherText with the count from ChallengeModeManager; normal mode
            // leaves the shots text as it was.
            shots.text = "Shots left: " + ChallengeModeManager.GetShotsCount();
        }
        else{
            text.SetActive(true);
            coin.SetActive(true);
            prize.SetActive(true);
            otherText.SetActive(false);

        }
    }

}
