using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Countdown for the level; when it reaches zero it fails the level with reason 1.
/// </summary>
public class GTimer : MonoBehaviour
{
    public Text timerLabel;
    public Image timerImage;
    public Image timerBar;
    //remaining time to show countdown in UI
    [SerializeField]
    private float CurrentTime;
    // Timer's state
    public bool TimerEnabled;

    public GamePlayHud _GameDialogsHandler;
    public float time = 1;
    void Start()
    {
        ResetTimer();
    }
    // Update is called once per frame
    void Update()
    {

        if (TimerEnabled)
        {
            //reduce time by seconds
            CurrentTime -= Time.deltaTime;
            // get the minute's value
            float minutes = Mathf.Floor(CurrentTime / 60);
            // get the seconds' value
            float seconds = CurrentTime % 60;
            // get the fraction of the seconds' value
            float fraction = CurrentTime * 100 % 100;
            // Floor already gives 0 under one minute; this also clamps a negative value on the
            // final frame.
            if (minutes < 1)
            {
                minutes = 0;
            }
            if (timerLabel)
            {
                // create the formated string
                // Shows whole seconds, so 59.6 seconds shows as 59.
                timerLabel.text = string.Format("{0:00}:{1:00}", minutes, (int)seconds);
            }
            if (timerImage)
            {
                // update the UI elements
                timerImage.fillAmount = (CurrentTime / time);
            }
            if (timerBar)
            {
                // update the UI elements
                timerBar.fillAmount = (CurrentTime / time);
            }
            //check if we have reached 0
            if (CurrentTime <= 0)
            {
                // Disabling first makes TimerFinished run once, and the clamp keeps the label and
                // fill from going below zero.
                TimerEnabled = false;
                CurrentTime = 0;
                TimerFinished();
            }
        }
    }
    public void StartTimer(float m_time)
    {
        time = m_time;
        ResetTimer();
        TimerEnabled = true;
    }

    /// <summary>
    /// Unlike StartTimer, this leaves TimerEnabled unchanged.
    /// </summary>
    public void SetTimer(float m_time)
    {
        time = m_time;
        ResetTimer();
    }

    public void StartTimer()
    {
        StartTimer(time);
    }

    // reset the Timer
    public void ResetTimer()
    {
        CurrentTime = time;
        if (timerImage)
        {
            // Reset the inage and label
            timerImage.fillAmount = 1;
        }
        if (timerBar)
        {
            // Reset the inage and label
            timerBar.fillAmount = 1;
        }

    }

    /// <summary>
    /// Gets the remaining seconds.
    /// </summary>
    /// <returns>The remaining seconds.</returns>
    public float GetRemainingSeconds()
    {
        return CurrentTime;
    }

    // Update the remaining time
    public void SkipTimer()
    {
        //stop countdown
        CurrentTime = 0;

    }

    private void TimerFinished()
    {
        Constant.reasonOfLevelFail = 1;
        _GameDialogsHandler.ShowFailedDialog();
    }
}
