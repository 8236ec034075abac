using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Highlights one random entry of items while enabled; on disable every entry loses its highlight
/// and tweens and returns to scale one.
/// </summary>
public class RandomStoreTween : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {

    }

    [SerializeField] GameObject[] items;
    int rand = 0;

    void OnEnable()
    {
        StartAnims();
    }

    public void StopAnims()
    {
        foreach (GameObject item in items)
        {
            if (item.GetComponent<ButtonHighLightScript>())
                Destroy(item.GetComponent<ButtonHighLightScript>());
            iTween.Stop(item, true);
            item.transform.localScale = Vector3.one;
        }
        Debug.Log("Stop store Anims");
    }

    public void StartAnims()
    {
        Debug.Log("Start store Anims");
        // int Range excludes the max, so rand is a valid index; an empty items array throws here.
        rand = UnityEngine.Random.Range(0, items.Length);

        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].GetComponent<ButtonHighLightScript>())
            {
                Destroy(items[i].GetComponent<ButtonHighLightScript>());
            }
            iTween.Stop(items[i], true);
        }

        // Destroy is deferred to end of frame, so an old highlight on the chosen item may still
        // exist alongside this new one; the settings go to the new one that AddComponent returns.
        ButtonHighLightScript highlight = items[rand].AddComponent<ButtonHighLightScript>();
        highlight.changeAmount = 0.25f;
        highlight.totalTime = 0.65f;

        // Resume runs after Stop above, restarting tweens on the chosen item only.
        iTween.Resume(items[rand], true);
    }

    void OnDisable()
    {
        StopAnims();
    }
}
