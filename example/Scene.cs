using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the upgrade screen: builds the objects that its scene holds, fills the
/// inspector fields, opens the screen, passes on commands and reads back what the screen shows.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Set by each Open and read by Describe and the tests, which look for the highlight script on
    /// these items.
    /// </summary>
    public static GameObject[] StoreItems;
    // A new player's StaticVariables, read before any scene runs.
    static readonly FieldInfo[] state = typeof(StaticVariables).GetFields();
    /// <summary>
    /// Static initializers run in text order, so state must stay above this line or the lambda
    /// would see null. The values are captured on first use of Scene, before any Open has changed
    /// them.
    /// </summary>
    static readonly object[] newPlayer = Array.ConvertAll(state, field => field.GetValue(null));

    /// <summary>
    /// A fresh scene; each setting "name=value" sets a StaticVariables field before the screen opens.
    /// </summary>
    public static UpgradeManager Open(params string[] settings)
    {
        Host.Reset();
        for (int i = 0; i < state.Length; i++)
        {
            // Restores the new player's values, so settings and purchases from an earlier Open in
            // the same process do not carry over.
            state[i].SetValue(null, newPlayer[i]);
        }
        foreach (string setting in settings)
        {
            // Splitting into at most two parts keeps any later '=' in the value. An unknown name,
            // or a setting with no '=', fails here or on the next line with an exception.
            string[] pair = setting.Split('=', 2);
            FieldInfo field = typeof(StaticVariables).GetField(pair[0]);
            // Parses the text into the field's type, so "mi_TotalCoins=5000" stores the int 5000
            // and "strUnlockedSnipers=10100" stays a string.
            field.SetValue(null, Convert.ChangeType(pair[1], field.FieldType));
        }

        // What the game's first scene leaves behind.
        new GameObject("AdManager").AddComponent<AdManager>();
        // The Sound_Manager object is active, so AddComponent runs its Awake at once and sets
        // _instance. Fill gives Sound_Menu and Sound_Button their own objects, which get the
        // AudioSources that Describe and the tests read.
        Sound_Manager sound = Fill(new GameObject("Sound_Manager").AddComponent<Sound_Manager>());
        sound.Sound_Menu.AddComponent<AudioSource>();
        sound.Sound_Button.AddComponent<AudioSource>();

        GameObject screen = new GameObject("UpgradeManager");
        // While the screen is inactive, AddComponent does not wake UpgradeManager, so its Awake
        // and OnEnable wait until every field below is set.
        screen.SetActive(false);
        UpgradeManager upgrade = Fill(screen.AddComponent<UpgradeManager>());
        upgrade.mg_SniperGuns = Objects("Sniper", 5);
        upgrade.mg_AssaultGuns = Objects("Assault", 5);
        upgrade.ms_SniperGunNames = new[] { "Scout", "Ranger", "Marksman", "Phantom", "Titan" };
        upgrade.mf_SniperAccuracy = new[] { 60f, 68f, 76f, 85f, 95f };
        upgrade.mf_SniperFireRate = new[] { 20f, 25f, 30f, 35f, 40f };
        upgrade.mf_SniperReloadTime = new[] { 4f, 3.5f, 3f, 2.5f, 2f };
        upgrade.mf_SniperMagazine = new[] { 5f, 6f, 8f, 10f, 12f };
        // Index i holds gun i+1, so the third sniper shows a cost of 2000.
        upgrade.mi_SniperCost = new[] { 0, 1000, 2000, 4000, 8000 };
        upgrade.ms_Assault_GunNames = new[] { "Striker", "Viper", "Raptor", "Cyclone", "Warden" };
        upgrade.mf_AssaultAccuracy = new[] { 40f, 45f, 52f, 60f, 70f };
        upgrade.mf_AssaultFireRate = new[] { 60f, 68f, 75f, 85f, 95f };
        upgrade.mf_AssaultReloadTime = new[] { 3f, 2.8f, 2.5f, 2.2f, 2f };
        upgrade.mf_AssaultMagazine = new[] { 30f, 30f, 35f, 40f, 50f };
        upgrade.mi_AssaultCost = new[] { 0, 750, 1500, 3000, 6000 };
        // Every gun starts hidden, so only the guns the screen turns on show up in Describe.
        foreach (GameObject gun in upgrade.mg_SniperGuns.Concat(upgrade.mg_AssaultGuns))
        {
            gun.SetActive(false);
        }
        upgrade.mg_BtnUnlockAllUpgrades = Objects("mg_BtnUnlockAllUpgrades", 2);
        upgrade.mg_UIObjs = Objects("Page", 2);
        foreach (GameObject page in upgrade.mg_UIObjs)
        {
            page.SetActive(false);
            page.AddComponent<PageAnimHandler>();
        }
        // These objects were made by Fill, so they exist here.
        upgrade.mg_WarnPanel.SetActive(false);
        upgrade.mg_BtnStore.AddComponent<Image>();
        // The store is made inactive before RandomStoreTween is added, so that script wakes only
        // when the screen shows the store.
        upgrade.mg_Store.SetActive(false);
        upgrade.mg_Store.AddComponent<CanvasGroup>();
        StoreItems = Objects("StoreItem", 3);
        // items is a private field of RandomStoreTween, so it can only be set through reflection.
        typeof(RandomStoreTween).GetField("items", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(upgrade.mg_Store.AddComponent<RandomStoreTween>(), StoreItems);

        // Activation runs UpgradeManager's Awake and OnEnable now. Its Start waits for the first
        // frame of Host.Run.
        screen.SetActive(true);
        return upgrade;
    }

    // Fills each GameObject, Component and Sprite field with a new one named after the field.
    static T Fill<T>(T script)
    {
        // Only public instance fields are filled. Arrays, numbers and strings are skipped here and
        // set by Open itself.
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (field.FieldType == typeof(GameObject))
                field.SetValue(script, new GameObject(field.Name));
            else if (field.FieldType.IsSubclassOf(typeof(Component)))
                field.SetValue(script, new GameObject(field.Name).AddComponent(field.FieldType));
            else if (field.FieldType == typeof(Sprite))
                field.SetValue(script, new Sprite { name = field.Name });
        }
        return script;
    }

    static GameObject[] Objects(string name, int count)
    {
        GameObject[] objects = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // Names count from 1, so Objects("Sniper", 5) makes Sniper1 to Sniper5.
            objects[i] = new GameObject(name + (i + 1));
        }
        return objects;
    }

    /// <summary>
    /// A button name goes to OnBtnClick as the button sends it; anything else names a public method
    /// of UpgradeManager, with whole-number arguments, and a coroutine is started as Unity would.
    /// </summary>
    public static void Command(UpgradeManager upgrade, string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // Only the first word is passed on; anything after a Btn_ name is ignored.
        if (words[0].StartsWith("Btn_"))
        {
            upgrade.OnBtnClick(words[0]);
            return;
        }
        // Only public methods are found, by their exact name.
        MethodInfo method = typeof(UpgradeManager).GetMethod(words[0]);
        if (method == null)
        {
            Console.WriteLine("no such command: " + words[0]);
            return;
        }
        // "Enable_UIObj 1" calls Enable_UIObj(1). A word that is not a whole number makes
        // int.Parse throw.
        object[] arguments = Array.ConvertAll(words[1..], word => (object)int.Parse(word));
        if (method.Invoke(upgrade, arguments) is IEnumerator routine)
            upgrade.StartCoroutine(routine);
    }

    public static string Describe(UpgradeManager upgrade)
    {
        List<string> shown = new List<string>(), texts = new List<string>(), tabs = new List<string>();
        foreach (FieldInfo field in typeof(UpgradeManager).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object value = field.GetValue(upgrade);
            // A field that is neither a GameObject nor a GameObject array gives null, and the
            // empty array skips it.
            GameObject[] objects = value is GameObject single ? new[] { single } : value as GameObject[];
            foreach (GameObject shownObject in objects ?? new GameObject[0])
            {
                // Only scales other than 1 are shown, rounded to two places, as in "Assault3
                // x0.7".
                float scale = shownObject.transform.localScale.x;
                if (shownObject.activeSelf)
                    shown.Add(shownObject.name + (scale == 1 ? "" : " x" + Math.Round(scale, 2)));
            }
            if (value is Text text && text.text != string.Empty)
                texts.Add(field.Name + " " + text.text);
            // Only Images named with im_ count as bars, so store button images are left out.
            if (value is Image bar && field.Name.StartsWith("im_"))
                texts.Add(field.Name + " " + Math.Round(bar.fillAmount, 2));
            if (value is Button tab)
                tabs.Add(field.Name + (tab.interactable ? " on" : " off"));
        }
        List<string> highlighted = new List<string>();
        foreach (GameObject item in StoreItems)
        {
            // The implicit bool of Object is false for null and for a destroyed component, so a
            // highlight that has been flushed away is not listed.
            if (item.GetComponent<ButtonHighLightScript>())
                highlighted.Add(item.name);
        }
        return "shown: " + string.Join(", ", shown)
            + "\ntexts: " + string.Join(", ", texts)
            + "\ntabs: " + string.Join(", ", tabs)
            + "\nstore highlight: " + string.Join(" ", highlighted)
            + "\nmusic playing: " + Sound_Manager._instance.Sound_Menu.GetComponent<AudioSource>().isPlaying
            + "\ncoins " + StaticVariables.mi_TotalCoins + ", snipers " + StaticVariables.strUnlockedSnipers
            + ", assaults " + StaticVariables.strUnlockedAssaults + ", type " + StaticVariables.mi_Guntype
            + ", selected sniper " + StaticVariables.mi_Selected_Sniper + " assault " + StaticVariables.mi_Selected_Assault
            + ", scene " + SceneManager.loadedScene + " then " + StaticVariables._sSceneToLoad;
    }
}
