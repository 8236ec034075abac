using UnityEngine;

/// <summary>
/// A page's exit and entry tweens. UpgradeManager.Enable_UIObj zeroes every page after its exit and
/// brings page ID back to full scale before its entry, which ends at full scale.
/// </summary>
public class PageAnimHandler : MonoBehaviour
{
    public void Call_TweenOut()
    {
        iTween.Stop(gameObject, true);
        iTween.ScaleTo(gameObject, iTween.Hash(
            "x", 0,
            "y", 0,
            "z", 0,
            "time", 0.1f,
            "easetype", iTween.EaseType.linear
            ));
    }

    public void Call_TweenIn()
    {
        iTween.Stop(gameObject, true);
        iTween.ScaleTo(gameObject, iTween.Hash(
            "x", 1,
            "y", 1,
            "z", 1,
            "time", 0.3f,
            "easetype", iTween.EaseType.spring
            ));
    }
}
