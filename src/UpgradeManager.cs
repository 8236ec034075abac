/*
 * Runs the gun-upgrade screen. It shows one sniper or assault model at a time and fills its name,
 * stat texts and bars from parallel arrays indexed by a 1-based gun id. Guns unlock by spending
 * coins or through a delayed share path. Unlock state lives in StaticVariables as strings with one
 * character per gun, read and rewritten at index id-1. Awake picks the type and id, then
 * Dispaly_Gun (started directly or through SelectGun) redraws the model, details and buy/share
 * buttons after a delay. OnBtnClick routes every button by name, and Check_BtnVisibility hides
 * unlock and no-ads buttons by comparing the unlock strings with their reference strings.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// Holds a static _instance that Awake always overwrites, OnEnable fills only when empty and
/// OnDisable clears, so it is null while this component is disabled.
/// </summary>
public class UpgradeManager : MonoBehaviour
{
    public static UpgradeManager         _instance;
    /// <summary>
    /// mi_GunID is the 1-based id of the shown gun, so every array read uses mi_GunID - 1. The temp
    /// ids receive the id that was showing when the player switches type.
    /// </summary>
    public int                             mi_GunID, tempsnipergunid, tempassultgunid;
    /// <summary>
    /// One model per gun in id order; each array's length is the highest id for that type and the
    /// limit the Next button stops at.
    /// </summary>
    public GameObject[]                  mg_SniperGuns, mg_AssaultGuns;

    [Header("Gun_Details")]
    public GameObject[] mg_SniperBtns, mg_AssaultBtns;
    public GameObject    allsniperguns,  allassultguns;
    public Sprite         spr_Selected, spr_Diselected;
    public Button sniperbtn, assultbtn;

    [Header("Sniper_Details")]
    public Text          Text_SniperGunName;
    public Text          Text_SniperAccuracy, Text_SniperFireRate, Text_SniperReloadTime, Text_SniperMagazine;
    public Image          im_SniperAccuracy,  im_SniperFireRate,  im_SniperReloadTime,  im_SniperMagazine;
    public string[]      ms_SniperGunNames;
    /// <summary>
    /// Stat arrays run parallel to the gun arrays and are indexed by id-1. Accuracy and fire-rate
    /// bars divide by 100, while reload-time and magazine bars divide by the gun count.
    /// </summary>
    public float[]        mf_SniperAccuracy,  mf_SniperFireRate,  mf_SniperReloadTime,  mf_SniperMagazine;
    public Text[]        Text_SniperNames;
    public GameObject     mg_XRay,  mg_WarnPanel;

    [Header("Assault_Details")]
    public Text          Text_AssaultGunName;
    public Text          Text_AssaultAccuracy, Text_AssaultFireRate, Text_AssaultReloadTime, Text_AssaultMagazine;
    public Image          im_AssaultAccuracy,  im_AssaultFireRate,  im_AssaultReloadTime,  im_AssaultMagazine;
    public string[]      ms_Assault_GunNames;
    public float[]        mf_AssaultAccuracy,  mf_AssaultFireRate,  mf_AssaultReloadTime,  mf_AssaultMagazine;
    public Text[]        Text_AssaultNames;

    [Header("Button Visibility")]
    public GameObject     mg_BtnPlay_S;
    public GameObject     mg_BtnPlay_A, mg_BtnBuy_S, mg_BtnYoutube_S, mg_BtnBuy_A, mg_BtnYoutube_A;
    public Text          Text_SniperCost, Text_AssaultCost;
    public GameObject     mg_BtnNextS, mg_BtnPrevS, mg_BtnNextA, mg_BtnPrevA;
    /// <summary>
    /// Index 0 is the sniper unlock-all button and index 1 the assault one, as Check_BtnVisibility
    /// uses them.
    /// </summary>
    public GameObject[] mg_BtnUnlockAllUpgrades;
    [Header("Gun Cost")]
    public int[]        mi_SniperCost;
    public int[]        mi_AssaultCost;
    [Header("Store")]
    public GameObject     mg_Store, mg_BtnStore; public Sprite spr_Sel, spr_Desel;
    public GameObject mg_BtnNoads;
    public Text Text_Warnmsg;
    [Header("UI Obj's")]
    public GameObject[] mg_UIObjs;
    public int            mi_PageID;

    public GameObject mg_BtnStoreUnlockUp,mg_BtnUnlockAll,mg_BtnStoreUnlockLvl;

    private void Awake()
    {
        _instance = this;
        // Guntype 1 means sniper and any other value is treated as assault. Only the chosen panel
        // is activated here, and its type button is made non-interactable so it can't be chosen
        // again.
        if(StaticVariables.mi_Guntype == 1)
        {
            mi_GunID = StaticVariables.mi_Selected_Sniper;
            mg_UIObjs[0].SetActive(true);
            sniperbtn.interactable = false;
        }
        else
        {
            mi_GunID = StaticVariables.mi_Selected_Assault;
            mg_UIObjs[1].SetActive(true); 
            assultbtn.interactable = false;
        }

        // The first draw waits a full second; Check_BtnVisibility below runs at once because it
        // reads only the unlock strings and level counts.
        StartCoroutine(Dispaly_Gun(1));

        Check_BtnVisibility();

        // The stored sound status becomes the global listener volume, so 0 mutes the whole scene.
        AudioListener.volume = StaticVariables.iSoundStatus;

        if (Sound_Manager._instance)
        {
            Sound_Manager._instance.Sound_Menu.GetComponent<AudioSource>().Play();
        }
    }

    private void Start()
    {
        // Start runs after every Awake in the scene, and AdManager.instance must already exist
        // here because it is used without a null check.
        AdManager.instance.RunActions(AdManager.PageType.Upgrade, 1,0);
    }

    /// <summary>
    /// Saves the current id into tempassultgunid, loads the stored sniper selection and starts the
    /// delayed redraw. Guntype is set after SelectGun, but Dispaly_Gun reads it only after its 0.15
    /// s wait, so the redraw still sees type 1.
    /// </summary>
    public void activesniperguns()
    {
        print("gun change");
        allsniperguns.SetActive(true);
        allassultguns.SetActive(false);
        tempassultgunid = mi_GunID;
        mi_GunID = StaticVariables.mi_Selected_Sniper;
        SelectGun(mi_GunID);
        StaticVariables.mi_Guntype = 1;
        mg_UIObjs[0].SetActive(true);
        mg_UIObjs[1].SetActive(false);
        assultbtn.interactable = true;
        sniperbtn.interactable = false;
    }
    /// <summary>
    /// Mirror of activesniperguns for assault guns: it keeps the outgoing id in tempsnipergunid and
    /// sets Guntype to 2 before the delayed redraw reads it.
    /// </summary>
    public void activeassultguns()
    {
        print("gun change");
        allsniperguns.SetActive(false);
        allassultguns.SetActive(true);
        tempsnipergunid = mi_GunID;
        mi_GunID = StaticVariables.mi_Selected_Assault;
        SelectGun(mi_GunID);
        StaticVariables.mi_Guntype = 2;
        mg_UIObjs[1].SetActive(true);
        mg_UIObjs[0].SetActive(false);
        assultbtn.interactable = false;
        sniperbtn.interactable = true;
    }

    private void OnEnable()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    private void OnDisable()
    {
        if (_instance)
        {
            _instance = null;
        }
    }

    private void Update()
    {
        // Polled every frame; once the "NoAds" preference reads "true", the button is hidden and
        // nothing in this class shows it again.
        if (PlayerPrefs.GetString("NoAds", "false") == "true")
        {
            mg_BtnNoads.SetActive(false);
        }
    }

    /// <summary>
    /// Takes the name a UI button passes. Every call first plays the click sound, and a name with
    /// no case, or "Btn_UAUpgrades", does nothing more.
    /// </summary>
    public void OnBtnClick(string _str)
    {
        if (Sound_Manager._instance)
        {
            Sound_Manager._instance.Sound_Button.GetComponent<AudioSource>().Play();
        }

        switch (_str)
        {
            case "Btn_Play":
                // An unlocked gun starts the level. A locked gun 2 takes the share path, and any
                // other locked gun takes the buy path. For example, with a sniper string "101" and
                // id 2, chs[1] is '0', so the share path runs.
                if (StaticVariables.mi_Guntype == 1)
                {
                    char[] chs = StaticVariables.strUnlockedSnipers.ToCharArray();
                    if (chs[mi_GunID - 1] == '1')
                        LoadLevel();
                    else
                    {
                        if(mi_GunID == 2)
                        {
                            Debug.Log("---- YOUTUBE SUBSCRIBE");
                            // The nested OnBtnClick call plays the click sound a second time.
                            OnBtnClick("Btn_Youtube");
                        }
                        else
                        {
                            Debug.Log("--- This is Locked :::: Call INAPP");
                            OnBtnClick("Btn_Buy");
                        }
                    }
                }
                else
                {
                    char[] chs = StaticVariables.strUnlockedAssaults.ToCharArray();
                    if (chs[mi_GunID - 1] == '1')
                        LoadLevel();
                    else
                    {
                        if (mi_GunID == 2)
                        {
                            Debug.Log("---- YOUTUBE SUBSCRIBE");
                            OnBtnClick("Btn_Youtube");
                        }
                        else
                        {
                            Debug.Log("--- This is Locked :::: Call INAPP");
                            OnBtnClick("Btn_Buy");
                        }

                    }

                }

                break;
            case "Btn_Youtube":
                // The unlock is scheduled before fbshare is called and does not wait on any result
                // from it. Unlocksharegun reads mi_GunID when it runs three seconds later, so it
                // unlocks whichever gun is showing at that moment.
                Invoke("Unlocksharegun", 3);
                AdManager.instance.fbshare();
                break;
            case "Btn_NextUpgrade":
                if (StaticVariables.mi_Guntype == 1)
                {
                    // The guard caps the id at the array length; with 5 guns, a tap at id 5
                    // changes nothing.
                    if (mi_GunID<mg_SniperGuns.Length)
                    {
                        mi_GunID++;
                        SelectGun(mi_GunID);
                    }
                }
                else
                {
                    if (mi_GunID < mg_AssaultGuns.Length)
                    {
                        mi_GunID++;
                        SelectGun(mi_GunID);
                    }
                }
                break;
            case "Btn_PrevUpgrade":
                if (StaticVariables.mi_Guntype == 1)
                {
                    // The guard stops the id at 1, the first gun: the Prev buttons hide there only
                    // after the display delay, so a quick second tap still arrives.
                    if (mi_GunID > 1)
                    {
                        mi_GunID--;
                        SelectGun(mi_GunID);
                    }
                }
                else
                {
                    if (mi_GunID > 1)
                    {
                        mi_GunID--;
                        SelectGun(mi_GunID);
                    }
                }
                break;
            case "Btn_Buy":
                PurchaseCheck();
                break;
            case "Btn_Back":
                // The flag asks the menu scene to open level select, and the loading scene reads
                // _sSceneToLoad to know where to go.
                StaticVariables.mb_ShowLevelsel = true;
                StaticVariables._sSceneToLoad = "0_Menu";
                SceneManager.LoadScene("LoadingScene");
                break;
            case "Btn_StoreM":
                // Hides only the current type's models, then shows the store at once without the
                // fade that Call_Store runs.
                Disable_Upgrade();
                mg_Store.SetActive(true);
                break;
            case "Btn_Store":
                Call_Store();
                break;
            case "Btn_Packs":
                Call_Packs();
                break;
            case "Btn_BackStore":
                // Resets the id to the stored selection, dropping any gun browsed but not played,
                // and redraws after 1 s to bring back the models Disable_Upgrade hid.
                if (StaticVariables.mi_Guntype == 1)
                {
                    mi_GunID = StaticVariables.mi_Selected_Sniper;
                }
                else
                {
                    mi_GunID = StaticVariables.mi_Selected_Assault;
                }
                StartCoroutine(Dispaly_Gun(1));
                mg_Store.SetActive(false);
                break;
            case "Btn_UAUpgrades":
                break;
        }
    }
    /// <summary>
    /// Unlocks the shown gun at no coin cost: it sets character id-1 to '1' and rebuilds the unlock
    /// string one character at a time, the same way PurchaseCheck does.
    /// </summary>
    private void Unlocksharegun()
    {
        if (StaticVariables.mi_Guntype == 1)
        {
            Debug.Log("---- Purchase  Success");
            char[] chs = StaticVariables.strUnlockedSnipers.ToCharArray();
            // The unlock string needs at least mi_GunID characters, or this index throws.
            chs[mi_GunID - 1] = '1';
            StaticVariables.strUnlockedSnipers = string.Empty;
            foreach (char ch in chs)
            {
                StaticVariables.strUnlockedSnipers += ch.ToString();
            }
            if (Sound_Manager._instance)
            {
                Sound_Manager._instance.Sound_GunUnlocked.Play();
            }
            Check_GunAvailability();
        }
        else
        {
            Debug.Log("---- Purchase  Success");
            char[] chs = StaticVariables.strUnlockedAssaults.ToCharArray();
            chs[mi_GunID - 1] = '1';
            StaticVariables.strUnlockedAssaults = string.Empty;
            foreach (char ch in chs)
            {
                StaticVariables.strUnlockedAssaults += ch.ToString();
            }
            if (Sound_Manager._instance)
            {
                Sound_Manager._instance.Sound_GunUnlocked.Play();
            }
            Check_GunAvailability();
        }
        // Runs for either type, so the unlock-all and no-ads buttons hide once every gun matches
        // its reference string.
        Check_BtnVisibility();
    }

    /// <summary>
    /// Touches only the models of the current Guntype; the other type's models keep their state.
    /// </summary>
    private void Disable_Upgrade()
    {
        if (StaticVariables.mi_Guntype == 1)
        {
            for (int i = 0; i < mg_SniperGuns.Length; i++)
            {
                mg_SniperGuns[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < mg_AssaultGuns.Length; i++)
            {
                mg_AssaultGuns[i].SetActive(false);
            }
        }
    }

    private void Call_Store()
    {
        mg_BtnStore.GetComponent<Image>().sprite = spr_Sel;
        mg_Store.SetActive(true);

        // The tween drives SpriteFade, which is empty, so only the panel activation and the button
        // sprite change are seen. This class has no OnFadeComplete method to receive the end.
        iTween.ValueTo(mg_Store.gameObject, iTween.Hash(
        "from", 0,
        "to", 1,
        "Time", 0.5f,
        "easetype", iTween.EaseType.linear,
        "OnUpdate", "SpriteFade",
        "OnComplete", "OnFadeComplete",
        "OnCompleteTarget", this.gameObject,
        "onupdatetarget", this.gameObject
        ));
    }
    void SpriteFade(float _val)
    {
    }
    /// <summary>
    /// Turns the object off after the given delay in seconds; Call_Packs uses it to hide the store
    /// once the fade-out tween has run.
    /// </summary>
    IEnumerator DisableObj(float _delay, GameObject _Obj)
    {
        yield return new WaitForSeconds(_delay);
        _Obj.SetActive(false);
    }
    /// <summary>
    /// The fade starts from the store's current CanvasGroup alpha, so mg_Store needs a CanvasGroup.
    /// The panel is turned off by DisableObj after 0.25 s, which is longer than the 0.15 s tween.
    /// </summary>
    private void Call_Packs()
    {
        mg_BtnStore.GetComponent<Image>().sprite = spr_Desel;
        iTween.ValueTo(mg_Store.gameObject, iTween.Hash(
        "from", mg_Store.gameObject.GetComponent<CanvasGroup>().alpha,
        "to", 0,
        "Time", 0.15f,
        "easetype", iTween.EaseType.linear,
        "OnUpdate", "SpriteFade",
        "OnComplete", "OnFadeComplete",
        "OnCompleteTarget", this.gameObject,
        "onupdatetarget", this.gameObject
        ));
        StartCoroutine(DisableObj(0.25f, mg_Store));
    }
    void SpriteFadeP(float _val)
    {

    }
    /// <summary>
    /// Shows a warning when a recommended gun is still locked, then hides it if either of the next
    /// two guns is unlocked, so a stronger gun also clears it. The first test uses
    /// mi_UnlockedLevels and the later ones mi_CurrentLevel; else-if lets only the first match run.
    /// If no branch matches, the panel keeps its state. For example, at level 4 with sniper string
    /// "11010", chs[2] '0' shows the panel, then chs[3] '1' hides it.
    /// </summary>
    void Check_Warn()
    {
        if (StaticVariables.mi_UnlockedLevels == 2)
        {
            char[] chs = StaticVariables.strUnlockedSnipers.ToCharArray();
            if (chs[1] != '1')
            {
                Debug.Log("---- Show Upgrade Warn");
                mg_WarnPanel.SetActive(true);
                Text_Warnmsg.text = "Upgrade you'r Gun, Long Range recommended";
            }
            if (chs[2] == '1' || chs[3] == '1')
            {
                mg_WarnPanel.SetActive(false);
            }

        }
        else if (StaticVariables.mi_CurrentLevel == 4)
        {
            char[] chs = StaticVariables.strUnlockedSnipers.ToCharArray();
            // This branch reads up to chs[4], so the sniper string needs at least five characters.
            if (chs[2] != '1')
            {
                mg_WarnPanel.SetActive(true);
                Text_Warnmsg.text = "Sniper Gun Upgrade recommended";
            }
            if (chs[3] == '1' || chs[4] == '1')
            {
                mg_WarnPanel.SetActive(false);
            }
        }
        else if (StaticVariables.mi_CurrentLevel == 6)
        {
            char[] chs = StaticVariables.strUnlockedAssaults.ToCharArray();
            if (chs[1] != '1')
            {
                mg_WarnPanel.SetActive(true);
                Text_Warnmsg.text = "Assault Gun Upgrade recommended.";
            }
            if (chs[2] == '1' || chs[3] == '1')
            {
                mg_WarnPanel.SetActive(false);
            }
        }
        else if (StaticVariables.mi_CurrentLevel == 8)
        {
            char[] chs = StaticVariables.strUnlockedAssaults.ToCharArray();
            if (chs[2] != '1')
            {
                mg_WarnPanel.SetActive(true);
                Text_Warnmsg.text = "Assault Gun Upgrade recommended.";
            }
            if (chs[3] == '1' || chs[4] == '1')
            {
                mg_WarnPanel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets the id at once but draws after 0.15 s. Rapid taps start overlapping coroutines; each
    /// one draws whatever mi_GunID holds when its own wait ends.
    /// </summary>
    public void SelectGun(int ID)
    {
        mi_GunID = ID;

        StartCoroutine(Dispaly_Gun(0.15f));
    }
    /// <summary>
    /// Waits, hides every model of the current type and zeroes its scale, then activates the chosen
    /// one and springs it to 0.7. Zeroing the scale lets the tween grow the model from nothing.
    /// </summary>
    public IEnumerator Dispaly_Gun(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        if (StaticVariables.mi_Guntype == 1)
        {

            for (int i = 0; i < mg_SniperGuns.Length; i++)
            {
                mg_SniperGuns[i].SetActive(false);
                mg_SniperGuns[i].transform.localScale = Vector3.zero;
            }

            mg_SniperGuns[mi_GunID - 1].SetActive(true);

            iTween.ScaleTo(mg_SniperGuns[mi_GunID - 1].gameObject, iTween.Hash(
                "x", 0.7,
                "y", 0.7,
                "z", 0.7,
                "time", 0.5f,
                "easetype", iTween.EaseType.spring
                ));

            // Only sniper gun 1 hides the X-ray object; the assault branch leaves it as it is.
            if (mi_GunID == 1)
            {
                mg_XRay.SetActive(false);
            }
            else
            {
                mg_XRay.SetActive(true);
            }
            // Delayed half a second so the warning check runs after the model has started scaling
            // in.
            Invoke("Check_Warn", 0.5f);

            // Next shows only below the last id. For example, with 4 guns, id 4 hides it.
            if (mi_GunID < mg_SniperGuns.Length)
            {
                mg_BtnNextS.SetActive(true);
            }
            else
            {
                mg_BtnNextS.SetActive(false);
            }

            // Prev hides at id 1 and Next hides at the last id, the ends where their guards in
            // OnBtnClick stop the id.
            if (mi_GunID <= 1)
            {
                mg_BtnPrevS.SetActive(false);
            }
            else
            {
                mg_BtnPrevS.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < mg_AssaultGuns.Length; i++)
            {
                mg_AssaultGuns[i].SetActive(false);
                mg_AssaultGuns[i].transform.localScale = Vector3.zero;
            }

            mg_AssaultGuns[mi_GunID - 1].SetActive(true);

            iTween.ScaleTo(mg_AssaultGuns[mi_GunID - 1].gameObject, iTween.Hash(
                "x", 0.7,
                "y", 0.7,
                "z", 0.7,
                "time", 0.5f,
                "easetype", iTween.EaseType.spring
                ));
            Invoke("Check_Warn", 0.5f);
            if (mi_GunID < mg_AssaultGuns.Length)
            {
                mg_BtnNextA.SetActive(true);
            }
            else
            {
                mg_BtnNextA.SetActive(false);
            }

            if (mi_GunID <= 1)
            {
                mg_BtnPrevA.SetActive(false);
            }
            else
            {
                mg_BtnPrevA.SetActive(true);
            }
        }
        // Details and buy/share buttons refresh only after the wait, so they always match the
        // model just shown.
        Assign_GunDetails();

        Check_GunAvailability();
    }
    /// <summary>
    /// Each bar's fillAmount is the value divided by a scale: accuracy 85 gives 0.85, and reload
    /// time 3 with 6 guns gives 0.5. Image.fillAmount clamps the result to 0..1.
    /// </summary>
    private void Assign_GunDetails()
    {

        if (StaticVariables.mi_Guntype == 1)
        {
            // Prefixing string.Empty turns each float into text through string concatenation.
            Text_SniperGunName.text = string.Empty + ms_SniperGunNames[mi_GunID - 1];
            Text_SniperAccuracy.text = string.Empty + mf_SniperAccuracy[mi_GunID - 1] + " %";
            Text_SniperFireRate.text = string.Empty + mf_SniperFireRate[mi_GunID - 1] + " %";
            Text_SniperReloadTime.text = string.Empty + mf_SniperReloadTime[mi_GunID - 1] + "s";
            Text_SniperMagazine.text = string.Empty + mf_SniperMagazine[mi_GunID - 1];

            im_SniperAccuracy.fillAmount = mf_SniperAccuracy[mi_GunID - 1] / 100;
            im_SniperFireRate.fillAmount = mf_SniperFireRate[mi_GunID - 1] / 100;
            // Divides by the gun count, not by a fixed maximum, so adding guns to the array
            // changes every reload and magazine bar.
            im_SniperReloadTime.fillAmount = mf_SniperReloadTime[mi_GunID - 1] / mg_SniperGuns.Length;
            im_SniperMagazine.fillAmount = mf_SniperMagazine[mi_GunID - 1] / mg_SniperGuns.Length;
        }
        else
        {

            Text_AssaultGunName.text = string.Empty + ms_Assault_GunNames[mi_GunID - 1];
            Text_AssaultAccuracy.text = string.Empty + mf_AssaultAccuracy[mi_GunID - 1] + " %";
            Text_AssaultFireRate.text = string.Empty + mf_AssaultFireRate[mi_GunID - 1] + " %";
            Text_AssaultReloadTime.text = string.Empty + mf_AssaultReloadTime[mi_GunID - 1] + "s";
            Text_AssaultMagazine.text = string.Empty + mf_AssaultMagazine[mi_GunID - 1];

            im_AssaultAccuracy.fillAmount = mf_AssaultAccuracy[mi_GunID - 1] / 100;
            im_AssaultFireRate.fillAmount = mf_AssaultFireRate[mi_GunID - 1] / 100;
            im_AssaultReloadTime.fillAmount = mf_AssaultReloadTime[mi_GunID - 1] / mg_AssaultGuns.Length;
            im_AssaultMagazine.fillAmount = mf_AssaultMagazine[mi_GunID - 1] / mg_AssaultGuns.Length;
        }
    }

    /// <summary>
    /// An unlocked gun hides both the share and buy buttons. Locked gun 2 shows only the share
    /// button, and any other locked gun shows the buy button with its cost. The play buttons are
    /// not changed here.
    /// </summary>
    private void Check_GunAvailability()
    {
        if (StaticVariables.mi_Guntype == 1)
        {
            char[] chs = StaticVariables.strUnlockedSnipers.ToCharArray();

            if (chs[mi_GunID - 1] == '1')
            {
                mg_BtnYoutube_S.SetActive(false);
                mg_BtnBuy_S.SetActive(false);
            }
            else
            {
                if(mi_GunID == 2)
                {
                    mg_BtnYoutube_S.SetActive(true);
                    mg_BtnBuy_S.SetActive(false);
                }
                else
                {
                    mg_BtnYoutube_S.SetActive(false);
                    mg_BtnBuy_S.SetActive(true);
                    Text_SniperCost.text = string.Empty + mi_SniperCost[mi_GunID - 1];
                }
            }
        }
        else
        {
            char[] chs = StaticVariables.strUnlockedAssaults.ToCharArray();

            if (chs[mi_GunID - 1] == '1')
            {
                mg_BtnYoutube_A.SetActive(false);
                mg_BtnBuy_A.SetActive(false);
            }
            else
            {
                if(mi_GunID == 2)
                {
                    mg_BtnYoutube_A.SetActive(true);
                    mg_BtnBuy_A.SetActive(false);
                }
                else
                {
                    mg_BtnYoutube_A.SetActive(false);
                    mg_BtnBuy_A.SetActive(true);
                    Text_AssaultCost.text = string.Empty + mi_AssaultCost[mi_GunID - 1];
                }
            }
        }
    }

    /// <summary>
    /// Stores the shown id as the selected gun for the current type, so the next visit opens on it.
    /// </summary>
    public void LoadLevel()
    {
        if (StaticVariables.mi_Guntype == 1)
        {
            StaticVariables.mi_Selected_Sniper = mi_GunID;
        }
        else
        {
            StaticVariables.mi_Selected_Assault = mi_GunID;
        }


        // Every listed level from 1 to 30 sets "Gameplay". A level outside the list leaves
        // _sSceneToLoad as it was before LoadingScene loads.
        switch (StaticVariables.mi_CurrentLevel)
        {
            case 1:
            case 9:
            case 11:
            case 17:
            case 22:
            case 29:
                StaticVariables._sSceneToLoad = "Gameplay"; break;

            case 2:
            case 6:
            case 8:
            case 12:
            case 15:
            case 19:
            case 23:
            case 26:
            case 30:
                StaticVariables._sSceneToLoad = "Gameplay"; break;

            case 3:
            case 7:
            case 10:
            case 14:
            case 18:
            case 20:
            case 25:
            case 28:
                StaticVariables._sSceneToLoad = "Gameplay"; break;

            case 4:
            case 13:
            case 21:
            case 27:
                StaticVariables._sSceneToLoad = "Gameplay"; break;

            case 5:
            case 16:
            case 24:
                StaticVariables._sSceneToLoad = "Gameplay"; break;

        }
        SceneManager.LoadScene("LoadingScene");
    }

    /// <summary>
    /// Waits 0.1 s, tweens out and zero-scales every page, then after 0.15 s restores page ID to
    /// full scale and tweens it in. ID must be a valid index into mg_UIObjs.
    /// </summary>
    public IEnumerator Enable_UIObj(int ID)
    {
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < mg_UIObjs.Length; i++)
        {
            mg_UIObjs[i].GetComponent<PageAnimHandler>().Call_TweenOut();
            mg_UIObjs[i].gameObject.transform.localScale = Vector3.zero;
        }

        yield return new WaitForSeconds(0.15f);
        mg_UIObjs[ID].gameObject.transform.localScale = Vector3.one; 
        mg_UIObjs[ID].GetComponent<PageAnimHandler>().Call_TweenIn();
    }

    /// <summary>
    /// The cost check is inclusive: a cost of 500 with 500 coins succeeds and leaves 0. When coins
    /// are short, the sniper path calls AdManager.BuyItem(1) if an AdManager exists, while the
    /// assault path only logs.
    /// </summary>
    private void PurchaseCheck()
    {
        if (StaticVariables.mi_Guntype == 1)
        {
            if (mi_SniperCost[mi_GunID - 1] <= StaticVariables.mi_TotalCoins)
            {
                Debug.Log("---- Purchase  Success");
                // Coins are taken before the unlock string is rewritten; both are in-memory
                // StaticVariables values with no save call here.
                StaticVariables.mi_TotalCoins -= mi_SniperCost[mi_GunID - 1];
                char[] chs = StaticVariables.strUnlockedSnipers.ToCharArray();
                chs[mi_GunID - 1] = '1';
                StaticVariables.strUnlockedSnipers = string.Empty;
                foreach(char ch in chs)
                {
                    StaticVariables.strUnlockedSnipers += ch.ToString();
                }
                if (Sound_Manager._instance)
                {
                    Sound_Manager._instance.Sound_GunUnlocked.Play();
                }
                Check_GunAvailability();
            }
            else
            {
                Debug.Log("----  Call Inapp Purchase");
                if(AdManager.instance)
                {
                    AdManager.instance.BuyItem(1);
                }
            }
        }
        else
        {
            if (mi_AssaultCost[mi_GunID - 1] <= StaticVariables.mi_TotalCoins)
            {
                Debug.Log("---- Purchase  Success");
                StaticVariables.mi_TotalCoins -= mi_AssaultCost[mi_GunID - 1];
                char[] chs = StaticVariables.strUnlockedAssaults.ToCharArray();
                chs[mi_GunID - 1] = '1';
                StaticVariables.strUnlockedAssaults = string.Empty;
                foreach (char ch in chs)
                {
                    StaticVariables.strUnlockedAssaults += ch.ToString();
                }
                if (Sound_Manager._instance)
                {
                    Sound_Manager._instance.Sound_GunUnlocked.Play();
                }
                Check_GunAvailability();
            }
            else
            {
                Debug.Log("----  Call Inapp Purchase");
            }
        }
        // Runs whether or not the purchase went through, so button visibility always reflects the
        // current unlock strings.
        Check_BtnVisibility();
    }

    public void UnlockAllUpgrades()
    {
        Debug.Log("---- Unlocked Upgrades");
        // Copies the reference strings, which hold every gun unlocked, so the equality checks in
        // Check_BtnVisibility hide the unlock buttons.
        StaticVariables.strUnlockedSnipers = StaticVariables.strUnlockedSniperRef;
        StaticVariables.strUnlockedAssaults = StaticVariables.strUnlockedAssaultRef;
        // Refreshes the share and buy buttons only for the current type's shown gun; the other
        // type refreshes on its next redraw.
        Check_GunAvailability();
        Check_BtnVisibility();
    }

    /// <summary>
    /// Only hides buttons and never shows them again. Each condition is tested on its own, and the
    /// no-ads button hides whenever any of them holds.
    /// </summary>
    public void Check_BtnVisibility()
    {
        if (StaticVariables.strUnlockedSnipers == StaticVariables.strUnlockedSniperRef)
        {
            mg_BtnUnlockAllUpgrades[0].SetActive(false);
            mg_BtnNoads.SetActive(false);
        }
        if(StaticVariables.strUnlockedAssaults == StaticVariables.strUnlockedAssaultRef)
        {
            mg_BtnUnlockAllUpgrades[1].SetActive(false);
            mg_BtnNoads.SetActive(false);
        }

        if(StaticVariables.strUnlockedSnipers == StaticVariables.strUnlockedSniperRef &&
            StaticVariables.strUnlockedAssaults == StaticVariables.strUnlockedAssaultRef)
        {
            Debug.Log("---- Disable Guns Button");
            mg_BtnStoreUnlockUp.SetActive(false);
            mg_BtnNoads.SetActive(false);
        }
        // Unlock-all hides only when every level and both gun strings are fully unlocked, while
        // the store's level-unlock button below needs just the levels.
        if(StaticVariables.mi_UnlockedLevels == StaticVariables.mi_TotalLevels &&
            StaticVariables.strUnlockedSnipers == StaticVariables.strUnlockedSniperRef &&
            StaticVariables.strUnlockedAssaults == StaticVariables.strUnlockedAssaultRef
            )
        {
            mg_BtnUnlockAll.SetActive(false);
            mg_BtnNoads.SetActive(false);
        }
        if(StaticVariables.mi_UnlockedLevels == StaticVariables.mi_TotalLevels)
        {
            mg_BtnStoreUnlockLvl.SetActive(false);
            mg_BtnNoads.SetActive(false);
        }
    }
}
