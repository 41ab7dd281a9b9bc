using UnityEngine;

/// <summary>
/// Sits on each level root. Minutes and Seconds are the level's time limit, counted down in scaled
/// game time while enabled. At 0:00 it offers more time through LevelManage, once, until revive().
/// </summary>
public class Timer : MonoBehaviour
{
    public int Minutes;
    public int Seconds;
    private float elapsed;
    private bool timeUp;

    void Update()
    {
        if (timeUp)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed >= 1)
        {
            elapsed -= 1;
            if (Seconds == 0)
            {
                Minutes--;
                Seconds = 59;
            }
            else
            {
                Seconds--;
            }
            if (Minutes == 0 && Seconds == 0)
            {
                timeUp = true;
                FindObjectOfType<LevelManage>().RewardedVideoDialogueShow("Time");
            }
        }
    }

    public void revive()
    {
        timeUp = false;
    }
}
