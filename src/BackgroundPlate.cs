/*
 * Fades a UITexture in over 0.8 seconds on Show and out over 0.5 seconds on Hide, starting fully
 * transparent. Each call replaces the running timer, so a Hide during a Show jumps to fully opaque
 * and fades from there rather than from the current alpha.
 */
using UnityEngine;

public class BackgroundPlate : MonoBehaviour
{
    private UITexture 		sprite;
    private AnimationTimer 	timer;
    private int direction = 0;

    void Start ()
    {
        sprite = GetComponent<UITexture>();
        sprite.alpha = 0;
    }

    public void Show()
    {
        direction = 1;
        timer = new AnimationTimer(0.8f);
    }
    public void Hide()
    {
        direction = -1;
        timer = new AnimationTimer(0.5f);
    }

    void Update()
    {
        if (timer != null)
        {
            timer.Update();
            float alpha = direction>0?timer.progress:1-timer.progress;
            sprite.alpha = alpha;
            // Check boundaries relative to the 'direction'. The 'progress' based around direction.
            if (timer.isComplete)
            {
                // Snaps to the exact end value and drops the timer, so Update stops touching alpha
                // until the next Show or Hide.
                if (direction >= 0)
                {
                    sprite.alpha = 1;
                }
                else
                {
                    sprite.alpha = 0;
                }
                timer = null;
            }
        }
    }
}
