using UnityEngine;

/// <summary>
/// A page's exit and entry tweens. UpgradeManager.Enable_UIObj zeroes every page after its exit and
/// brings page ID back to full scale before its entry, which ends at full scale.
/// </summary>
public class PageAnimHandler : MonoBehaviour
{
    public void Call_TweenOut()
    {
        ScaleTo(0, 0.1f, iTween.EaseType.linear);
    }

    public void Call_TweenIn()
    {
        ScaleTo(1, 0.3f, iTween.EaseType.spring);
    }

    // Replaces the page's running tween.
    private void ScaleTo(float size, float time, iTween.EaseType easeType)
    {
        iTween.Stop(gameObject, true);
        iTween.ScaleTo(gameObject, iTween.Hash(
            "x", size,
            "y", size,
            "z", size,
            "time", time,
            "easetype", easeType
            ));
    }
}
