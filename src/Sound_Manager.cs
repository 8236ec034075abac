using UnityEngine;

/// <summary>
/// Holds the menu's sounds: the music and button click sources, and the gun unlock sound.
/// </summary>
public class Sound_Manager : MonoBehaviour
{
    public static Sound_Manager _instance;
    public GameObject Sound_Menu, Sound_Button;
    public AudioSource Sound_GunUnlocked;

    private void Awake()
    {
        _instance = this;
    }
}
