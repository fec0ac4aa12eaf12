/*
 * Scrolls a ScrollRect horizontally at a steady rate and wraps it back to the start. It is briefly
 * disabled once at startup, which also triggers the reset in OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

public class TVScrollRect : MonoBehaviour
{
    public ScrollRect scrollRect;

    void OnEnable()
    {
        scrollRect.horizontalNormalizedPosition = 0;
    }

    private void Start()
    {
        // 开启滑动后，毛玻璃会丢失一次
        gameObject.SetActiveFast(false);
        // Re-enabled after 0.2 s, which runs OnEnable again and resets the scroll to 0.
        Util.DelayExecuteWithSecond(0.2f, () =>
        {
            gameObject.SetActiveFast(true);
        });
    }

    void Update()
    {
        ScrollValue();
    }

    private void ScrollValue()
    {
        if (scrollRect.horizontalNormalizedPosition > 1)
        {
            scrollRect.horizontalNormalizedPosition = 0;
        }
        // Advances 0.05 per second of scaled time, so one full pass takes 20 s and stops while the
        // time scale is 0.
        scrollRect.horizontalNormalizedPosition += 0.05f * Time.deltaTime;
    }
}
