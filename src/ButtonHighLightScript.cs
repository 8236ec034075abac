using UnityEngine;

/// <summary>
/// While on its store item, pulses the item's scale up by changeAmount and back, over totalTime.
/// </summary>
public class ButtonHighLightScript : MonoBehaviour
{
    public float changeAmount, totalTime;

    // Start runs after RandomStoreTween has set changeAmount and totalTime.
    private void Start()
    {
        float size = 1 + changeAmount;
        iTween.ScaleTo(gameObject, iTween.Hash(
            "x", size,
            "y", size,
            "z", size,
            "time", totalTime,
            "easetype", iTween.EaseType.linear,
            "looptype", iTween.LoopType.pingPong
            ));
    }
}
