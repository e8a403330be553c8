/*
 * Finish screen that sets up two star boards and country flags. Once its PopupPanel reports it is
 * open, it runs a chain of tweens: the win or lose sound, the top pad moving up, the side pads
 * moving out, then lightning and stars, and two seconds later the rating pad moving down. Reward
 * figures arrive separately through MyGame's UpdateFinishData event. Every tween ignores
 * Time.timeScale, so the sequence keeps running when DelayUpdate slows or stops time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[ExecuteInEditMode]
[RequireComponent(typeof(PopupPanel))]
public class StarFinishPopup : FinishPopup
{
    [Header("StarBoard")]
    public StarBoard starBoard;
    public StarBoard starBoard2;
    
    [Header("Tweening objects")]
    public GameObject ratingPad;
    public GameObject topPad;
    public GameObject leftPad;
    public GameObject rightPad;

    public UnityEngine.UI.Image playerFlag;
    public UnityEngine.UI.Image enemyFlag;
    public Sprite[] countryFlagsLeft;
    public Sprite[] countryFlagsRight;

    private int succ;
    private int rate;
    private int rated;
    private int troph;

    public void Configure(int success, int stars, int stars2)
    {
        Configure(success);
        // One subscription whatever the number of calls, so OnDestroy removes it.
        MyGame.instance.UpdateFinishData -= UpdateFinishData;
        MyGame.instance.UpdateFinishData += UpdateFinishData;
        starBoard2.starsForShow = stars2;
        starBoard.starsForShow = stars;
        
        // Clearing first keeps repeated Configure calls from queuing several tween sequences for
        // one opening.
        panel.onPanelOpened.RemoveAllListeners();
        panel.onPanelOpened.AddListener(() => {
            StartTweens(success);
        }); 
        succ = success;

        // A flag is assigned only when its array holds more than three sprites; the index is taken
        // straight from the stored country id.
        if (playerFlag != null && countryFlagsLeft != null && countryFlagsLeft.Length > 3)
        {
            playerFlag.sprite = countryFlagsLeft[BaseProfile.instance.playerCountry];
        }

        if (enemyFlag != null && countryFlagsRight != null && countryFlagsRight.Length > 3 && ToTheBattle.enemyProfile != null)
        {
            enemyFlag.sprite = countryFlagsRight[ToTheBattle.enemyProfile.countryId];
        }
    }

    /// <summary>
    /// Shows the rating pad and forwards the figures to RwCt; trophy is -1 when a caller omits it.
    /// </summary>
    void UpdateFinishData(int rating, int ratingD, int trophy = -1)
    {
        ratingPad.SetActive(true);
        rate = rating;
        rated = ratingD;
        troph = trophy;
        RwCt.SetReward(rate, rated, troph);
    }
	void OnDestroy()
	{
        if (MyGame.instance != null)
        {
            MyGame.instance.UpdateFinishData -= UpdateFinishData;
        }
	}

    /// <summary>
    /// Changes the global time scale, which affects every system running on scaled time, not just
    /// this popup.
    /// </summary>
    public void DelayUpdate(float val)
    {
        Time.timeScale = val;
    }

    public void StartTweens(int status)
    {
        if (status == 1)
        {
            MyGame.instance.winSound.Play();
        }
        else if(status == -1)
        {
            MyGame.instance.loseSound.Play();
        }
        // Uses the success value stored by Configure, not the status argument.
        FhSt.SetStatus(succ);
        LeanTween.moveLocalY(topPad, 1000, 0.6f).setEase(LeanTweenType.easeSpring).
        setIgnoreTimeScale(true).setOnComplete(delegate () {
            TweenSides();});
    }

    void TweenSides()
    {
        LeanTween.moveLocalX(leftPad, -530, 0.7f).setEase(LeanTweenType.easeOutBounce).
        setIgnoreTimeScale(true);
        LeanTween.moveLocalX(rightPad, 530, 0.7f).setEase(LeanTweenType.easeOutBounce).
        setIgnoreTimeScale(true).setOnComplete(delegate () {
            ShowLightning();
            SetStars();});
    }

    void SetStars()
    {
        starBoard.ShowStars();
        starBoard2.ShowStars();
        // Two seconds of real time after the stars start, the rating pad slides in.
        LeanTween.delayedCall(2f, delegate()
        {
            TweenBottom();
        }).setIgnoreTimeScale(true);
    }

    void TweenBottom()
    {
        LeanTween.moveLocalY(ratingPad, -650, 0.8f).setEase(LeanTweenType.easeSpring).
        setIgnoreTimeScale(true);
    }
    
    void ShowLightning ()
    {
        LtCt.StartLightnig();
    }
}
