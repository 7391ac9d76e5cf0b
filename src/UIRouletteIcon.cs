/*
 * Keeps a roulette icon's freespin widgets in step with the injected RouletteController every
 * frame. Start fetches the controller from StationInjector. Each Update shows or hides the timer
 * and counter objects, then rewrites their texts from the controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRouletteIcon : MonoBehaviour 
{ 
    /// <summary>
    /// Combined total shown by the counter; e.g. 2 freespins plus 1 respin display 3.
    /// </summary>
    private int freespinRespinCount {
        get {
            return  (rouletteController.freespinCount + rouletteController.respinCount);
        }
    }

    public GameObject freespinCounter;
    public Text freespinCounterText;

    public GameObject freespinTimer;
    public Text freespinTimerText;

    private RouletteController rouletteController;
	
	// Use this for initialization
	void Start () 
    {
        // Update reads the controller from the first frame on, so it must be available here.
        rouletteController = StationInjector.the.InjectInstance<RouletteController>();
        CheckActiveTimerCounter();
	}
	
	// Update is called once per frame
	void Update () 
    {
        CheckActiveTimerCounter();
        RefreshTimerText();
        RefreshCounterText(); 
    }

    #region methods

    private void CheckActiveTimerCounter()
    {
        // The timer shows only while freespins are below the maximum. The activeSelf checks mean
        // SetActive runs only when the state actually changes.
        if(!freespinTimer.activeSelf && rouletteController.freespinCount < rouletteController.freespinMaxCounter)
        {
            freespinTimer.SetActive(true);
        }
        else if(freespinTimer.activeSelf && rouletteController.freespinCount >= rouletteController.freespinMaxCounter)
        {
            freespinTimer.SetActive(false);
        }
        
        
        // The counter shows while any freespins or respins remain and hides once the total is
        // exactly zero.
        if(!freespinCounter.activeSelf && freespinRespinCount > 0)
        {
            freespinCounter.SetActive(true);
        }
        else if(freespinCounter.activeSelf && freespinRespinCount == 0)
        {
            freespinCounter.SetActive(false);
        }

    }

    private void RefreshTimerText()
    {
        freespinTimerText.text = rouletteController.GetFormatedFreespinTime();
    }

    private void RefreshCounterText()
    {
        freespinCounterText.text = freespinRespinCount.ToString();
    }

    #endregion
}
