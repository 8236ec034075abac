/*
 * Tests the upgrade screen and its store through Scene, with xUnit. Each test opens a fresh scene
 * with settings, sends commands, and advances game time on Host. It then asserts on objects,
 * texts, bars and StaticVariables. Open and Do each let 4 s of game time pass, which is long
 * enough for the delays the tests measure. Tests that time a delay call Scene.Command and Host.Run
 * directly with shorter spans.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts keep their state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of the upgrade screen and its store, each through the example's scene.
/// </summary>
public class UpgradeScreenTests
{
    /// <summary>
    /// 4 s covers the one-second entry that the first test times, so tests start on a settled
    /// screen.
    /// </summary>
    static UpgradeManager Open(params string[] settings)
    {
        UpgradeManager upgrade = Scene.Open(settings);
        Host.Run(4);
        return upgrade;
    }

    /// <summary>
    /// Each command is followed by 4 s, so tweens and the three-second share unlock finish before
    /// the next command.
    /// </summary>
    static void Do(UpgradeManager upgrade, params string[] commands)
    {
        foreach (string command in commands)
        {
            Scene.Command(upgrade, command);
            Host.Run(4);
        }
    }

    [Fact]
    public void OpeningSpringsInTheSavedGunOfTheSavedTypeAfterOneSecond()
    {
        UpgradeManager upgrade = Scene.Open("mi_Guntype=2", "mi_Selected_Assault=3");
        // The 0.9 s and then 1 more second bracket the entry at 1 s: the gun is still hidden at
        // 0.9 s and shown by 1.9 s.
        Host.Run(0.9f);
        Assert.False(upgrade.mg_AssaultGuns[2].activeSelf);
        Host.Run(1);
        Assert.True(upgrade.mg_AssaultGuns[2].activeSelf);
        // A scale of 0.7 means the gun is caught partway through its spring-in.
        Assert.Equal(0.7f, upgrade.mg_AssaultGuns[2].transform.localScale.x, 3);
        Assert.Equal("Raptor", upgrade.Text_AssaultGunName.text);
        Assert.Equal("52 %", upgrade.Text_AssaultAccuracy.text);
        // Raptor's accuracy of 52 shows as "52 %" and fills the bar to 0.52.
        Assert.Equal(0.52f, upgrade.im_AssaultAccuracy.fillAmount, 3);
        // Raptor's reload time is 2.5, from mf_AssaultReloadTime.
        Assert.Equal(0.5f, upgrade.im_AssaultReloadTime.fillAmount, 3);
        Assert.True(upgrade.mg_UIObjs[1].activeSelf);
        Assert.False(upgrade.assultbtn.interactable);
        Assert.True(upgrade.mg_BtnPrevA.activeSelf && upgrade.mg_BtnNextA.activeSelf);
        Assert.True(Sound_Manager._instance.Sound_Menu.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void NextAndPrevBrowseTheGunsAndStopAtTheEnds()
    {
        UpgradeManager upgrade = Open();
        Assert.False(upgrade.mg_BtnPrevS.activeSelf);
        Assert.False(upgrade.mg_XRay.activeSelf);
        Do(upgrade, "Btn_NextUpgrade");
        Assert.Equal("Ranger", upgrade.Text_SniperGunName.text);
        Assert.True(upgrade.mg_SniperGuns[1].activeSelf);
        Assert.False(upgrade.mg_SniperGuns[0].activeSelf);
        Assert.True(upgrade.mg_BtnPrevS.activeSelf);
        Assert.True(upgrade.mg_XRay.activeSelf);
        // Two quick taps, before the display delay hides Prev, stop at the first gun.
        Scene.Command(upgrade, "Btn_PrevUpgrade");
        Do(upgrade, "Btn_PrevUpgrade");
        // From gun 2, the second Prev lands on gun 1 even though it came before Prev was hidden.
        Assert.Equal(1, upgrade.mi_GunID);
        Assert.True(upgrade.mg_SniperGuns[0].activeSelf);
        // Four Nexts from gun 1 reach gun 5, the last one, where Next is hidden.
        Do(upgrade, "Btn_NextUpgrade", "Btn_NextUpgrade", "Btn_NextUpgrade", "Btn_NextUpgrade");
        Assert.Equal("Titan", upgrade.Text_SniperGunName.text);
        Assert.False(upgrade.mg_BtnNextS.activeSelf);
        Do(upgrade, "Btn_PrevUpgrade");
        Assert.Equal("Phantom", upgrade.Text_SniperGunName.text);
    }

    [Fact]
    public void ALockedGunShowsTheShareOrTheBuyButtonWithItsCost()
    {
        UpgradeManager upgrade = Open();
        Assert.False(upgrade.mg_BtnYoutube_S.activeSelf || upgrade.mg_BtnBuy_S.activeSelf);
        Do(upgrade, "Btn_NextUpgrade");
        // Gun 2 is unlocked by sharing, so its Share button shows and its Buy button does not.
        Assert.True(upgrade.mg_BtnYoutube_S.activeSelf);
        Assert.False(upgrade.mg_BtnBuy_S.activeSelf);
        Do(upgrade, "Btn_NextUpgrade");
        Assert.False(upgrade.mg_BtnYoutube_S.activeSelf);
        Assert.True(upgrade.mg_BtnBuy_S.activeSelf);
        // The third sniper's cost is mi_SniperCost[2], 2000.
        Assert.Equal("2000", upgrade.Text_SniperCost.text);
    }

    [Fact]
    public void SwitchingTypeReopensAtThatTypesSavedGun()
    {
        UpgradeManager upgrade = Open("mi_Selected_Assault=3");
        // Next moves off the saved sniper first, so the test checks that switching ignores the gun
        // being browsed.
        Do(upgrade, "Btn_NextUpgrade", "activeassultguns");
        Assert.Equal(2, StaticVariables.mi_Guntype);
        Assert.Equal("Raptor", upgrade.Text_AssaultGunName.text);
        Assert.True(upgrade.mg_AssaultGuns[2].activeSelf);
        Assert.True(upgrade.mg_UIObjs[1].activeSelf && !upgrade.mg_UIObjs[0].activeSelf);
        Assert.True(upgrade.sniperbtn.interactable && !upgrade.assultbtn.interactable);
        Do(upgrade, "activesniperguns");
        Assert.Equal(1, StaticVariables.mi_Guntype);
        Assert.Equal("Scout", upgrade.Text_SniperGunName.text);
    }

    [Fact]
    public void PlayOnAnUnlockedGunSavesItForItsTypeAndLoadsGameplay()
    {
        // "11100" owns assault guns 1 to 3, so two Nexts from the saved gun 1 land on an owned gun
        // 3.
        UpgradeManager upgrade = Open("mi_Guntype=2", "strUnlockedAssaults=11100", "mi_CurrentLevel=7");
        Do(upgrade, "Btn_NextUpgrade", "Btn_NextUpgrade", "Btn_Play");
        Assert.Equal(3, StaticVariables.mi_Selected_Assault);
        // Saving an assault gun leaves the sniper choice at its starting 1.
        Assert.Equal(1, StaticVariables.mi_Selected_Sniper);
        Assert.Equal("LoadingScene", SceneManager.loadedScene);
        Assert.Equal("Gameplay", StaticVariables._sSceneToLoad);
    }

    [Fact]
    public void PlayOnALockedGunSharesForGunTwoAndBuysForAnother()
    {
        UpgradeManager upgrade = Open("mi_TotalCoins=5000");
        // Play on locked gun 2 shares, which costs nothing. Do's 4 s cover the three-second
        // unlock.
        Do(upgrade, "Btn_NextUpgrade", "Btn_Play");
        Assert.Equal("11000", StaticVariables.strUnlockedSnipers);
        Assert.Equal(5000, StaticVariables.mi_TotalCoins);
        Do(upgrade, "Btn_NextUpgrade", "Btn_Play");
        Assert.Equal("11100", StaticVariables.strUnlockedSnipers);
        // Gun 3 is bought on Play: 5000 − 2000 = 3000.
        Assert.Equal(3000, StaticVariables.mi_TotalCoins);
        // Neither Play on a locked gun loads a scene.
        Assert.Null(SceneManager.loadedScene);
        Do(upgrade, "Btn_Play");
        Assert.Equal(3, StaticVariables.mi_Selected_Sniper);
        Assert.Equal("LoadingScene", SceneManager.loadedScene);
    }

    [Fact]
    public void BuyWithEnoughCoinsUnlocksTheGunAndTakesItsCost()
    {
        UpgradeManager upgrade = Open("mi_TotalCoins=2000");
        Do(upgrade, "Btn_NextUpgrade", "Btn_NextUpgrade", "Btn_Buy");
        Assert.Equal("10100", StaticVariables.strUnlockedSnipers);
        // Exactly 2000 coins pays the cost of 2000, so a balance equal to the cost is enough.
        Assert.Equal(0, StaticVariables.mi_TotalCoins);
        Assert.False(upgrade.mg_BtnBuy_S.activeSelf);
    }

    [Theory]
    [InlineData("mi_Guntype=1")]
    [InlineData("mi_Guntype=2")]
    public void BuyWithTooFewCoinsUnlocksNothingAndKeepsTheCoins(string type)
    {
        // 1499 is one coin short of the cheaper third gun, the assault gun at 1500, so both types
        // fail.
        UpgradeManager upgrade = Open(type, "mi_TotalCoins=1499");
        Do(upgrade, "Btn_NextUpgrade", "Btn_NextUpgrade", "Btn_Buy");
        Assert.Equal("10000", StaticVariables.strUnlockedSnipers);
        Assert.Equal("10000", StaticVariables.strUnlockedAssaults);
        Assert.Equal(1499, StaticVariables.mi_TotalCoins);
    }

    [Fact]
    public void ShareUnlocksTheShownGunThreeSecondsLater()
    {
        UpgradeManager upgrade = Open();
        Do(upgrade, "Btn_NextUpgrade");
        Scene.Command(upgrade, "Btn_Youtube");
        // 2.9 s and 0.2 s more bracket the three-second unlock.
        Host.Run(2.9f);
        Assert.Equal("10000", StaticVariables.strUnlockedSnipers);
        Host.Run(0.2f);
        Assert.Equal("11000", StaticVariables.strUnlockedSnipers);
        Assert.False(upgrade.mg_BtnYoutube_S.activeSelf);
    }

    [Fact]
    public void StoreOpensFadesAndClosesBackToTheSavedGun()
    {
        UpgradeManager upgrade = Open();
        Do(upgrade, "Btn_NextUpgrade", "Btn_StoreM");
        Assert.True(upgrade.mg_Store.activeSelf);
        // While the store is open, no sniper is shown.
        Assert.DoesNotContain(upgrade.mg_SniperGuns, gun => gun.activeSelf);
        Do(upgrade, "Btn_Packs");
        Assert.False(upgrade.mg_Store.activeSelf);
        // Packs deselects the store tab's sprite as well as hiding the store.
        Assert.Same(upgrade.spr_Desel, upgrade.mg_BtnStore.GetComponent<UnityEngine.UI.Image>().sprite);
        Do(upgrade, "Btn_Store");
        Assert.True(upgrade.mg_Store.activeSelf);
        Assert.Same(upgrade.spr_Sel, upgrade.mg_BtnStore.GetComponent<UnityEngine.UI.Image>().sprite);
        Do(upgrade, "Btn_BackStore");
        Assert.False(upgrade.mg_Store.activeSelf);
        // Leaving the store shows the saved gun 1, not gun 2, which was being browsed.
        Assert.True(upgrade.mg_SniperGuns[0].activeSelf && !upgrade.mg_SniperGuns[1].activeSelf);
        Assert.Equal("Scout", upgrade.Text_SniperGunName.text);
    }

    [Fact]
    public void BackAsksForTheMenuThroughTheLoadingScene()
    {
        UpgradeManager upgrade = Open();
        Do(upgrade, "Btn_Back");
        Assert.Equal("LoadingScene", SceneManager.loadedScene);
        Assert.Equal("0_Menu", StaticVariables._sSceneToLoad);
        Assert.True(StaticVariables.mb_ShowLevelsel);
    }

    [Fact]
    public void ClosingTheScreenClearsItsInstance()
    {
        UpgradeManager upgrade = Open();
        Assert.Same(upgrade, UpgradeManager._instance);
        upgrade.gameObject.SetActive(false);
        Assert.Null(UpgradeManager._instance);
    }

    [Theory]
    [InlineData("mi_UnlockedLevels=2", "Upgrade you'r Gun, Long Range recommended")]
    [InlineData("mi_CurrentLevel=6", "Assault Gun Upgrade recommended.")]
    public void WarnRecommendsTheLockedGunOfTheLevel(string level, string message)
    {
        // Opening with this level's settings is enough, with no command sent.
        UpgradeManager upgrade = Open(level);
        Assert.True(upgrade.mg_WarnPanel.activeSelf);
        Assert.Equal(message, upgrade.Text_Warnmsg.text);
    }

    [Fact]
    public void WarnStaysClosedWhenAStrongerGunIsOwned()
    {
        // Owning sniper gun 3 ("10100") keeps the warning closed for the level that opens it in
        // the test above.
        UpgradeManager upgrade = Open("mi_UnlockedLevels=2", "strUnlockedSnipers=10100");
        Assert.False(upgrade.mg_WarnPanel.activeSelf);
    }

    [Fact]
    public void UnlockAllUpgradesHidesTheUnlockAndNoAdsButtons()
    {
        UpgradeManager upgrade = Open();
        Do(upgrade, "UnlockAllUpgrades");
        Assert.Equal("11111", StaticVariables.strUnlockedSnipers);
        Assert.Equal("11111", StaticVariables.strUnlockedAssaults);
        Assert.DoesNotContain(upgrade.mg_BtnUnlockAllUpgrades, button => button.activeSelf);
        Assert.False(upgrade.mg_BtnStoreUnlockUp.activeSelf || upgrade.mg_BtnNoads.activeSelf);
        Assert.True(upgrade.mg_BtnUnlockAll.activeSelf);
    }

    [Fact]
    public void UnlockAllHidesOnlyOnceEveryLevelIsUnlockedToo()
    {
        // 30 is mi_TotalLevels, so every level is unlocked. The level unlock button is hidden, and
        // Unlock All waits on the guns.
        UpgradeManager upgrade = Open("mi_UnlockedLevels=30", "strUnlockedAssaults=11111");
        Assert.False(upgrade.mg_BtnStoreUnlockLvl.activeSelf);
        Assert.True(upgrade.mg_BtnUnlockAll.activeSelf);
        Do(upgrade, "UnlockAllUpgrades");
        Assert.False(upgrade.mg_BtnUnlockAll.activeSelf);
    }

    [Fact]
    public void NoAdsButtonHidesOnceNoAdsIsBought()
    {
        UpgradeManager upgrade = Open();
        Assert.True(upgrade.mg_BtnNoads.activeSelf);
        PlayerPrefs.SetString("NoAds", "true");
        // 0.1 s is five frames of 0.02 s, with no command sent.
        Host.Run(0.1f);
        Assert.False(upgrade.mg_BtnNoads.activeSelf);
    }

    [Fact]
    public void PageSwitchLeavesOnlyThatPageAtFullScale()
    {
        UpgradeManager upgrade = Open("mi_Guntype=2");
        // Calls the method directly with page ID 1, the assault page when mi_Guntype is 2.
        Scene.Command(upgrade, "Enable_UIObj 1");
        // 0.3 s matches the entry tween's time, so page 1 has reached full scale.
        Host.Run(0.3f);
        Assert.Equal(1, upgrade.mg_UIObjs[1].transform.localScale.x);
        Assert.Equal(0, upgrade.mg_UIObjs[0].transform.localScale.x);
    }

    [Fact]
    public void StoreHighlightsOneItemWhileEnabledAndClearsAllOnDisable()
    {
        UpgradeManager upgrade = Open();
        Scene.Command(upgrade, "Btn_StoreM");
        // Enough for the store to wake and pick an item, and for the first pulse to start.
        Host.Run(0.3f);
        GameObject[] highlighted = Array.FindAll(Scene.StoreItems, item => item.GetComponent<ButtonHighLightScript>());
        Assert.Single(highlighted);
        // The highlighted item is partway through its pulse, between 1.05 and 1.25.
        Assert.InRange(highlighted[0].transform.localScale.x, 1.05f, 1.25f);
        upgrade.mg_Store.SetActive(false);
        // One frame is enough for the flush to remove the highlight and reset every scale to 1.
        Host.Run(0.1f);
        Assert.DoesNotContain(Scene.StoreItems, item => item.GetComponent<ButtonHighLightScript>());
        Assert.All(Scene.StoreItems, item => Assert.Equal(1, item.transform.localScale.x));
    }
}
