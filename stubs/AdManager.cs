// Stand-in for AdManager, the game's front to ads, in-app billing and the social share: services that
// are not rebuilt. It logs the ad or share it would show; billing always answers unpaid.
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    public enum PageType { Upgrade }

    void Awake()
    {
        instance = this;
    }

    public void RunActions(PageType page, int show, int delay)
    {
        Debug.Log("---- Ad for page " + page);
    }

    public void fbshare()
    {
        Debug.Log("---- Share opened");
    }

    public void BuyItem(int item)
    {
        Debug.Log("---- Item " + item + " not paid");
    }
}
