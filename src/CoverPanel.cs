/*
 * Drives the cover menu. The BasePanel hooks switch the CanvasGroup's visibility and input.
 * ShowPanel resets every sub-panel and then, based on GameManager.get.CurState (0 or 3), either
 * fades in the menu or jumps straight to character selection. The other handlers read and change
 * the shared GameDataManager.gameParam record: the character and scene unlock strings, candy,
 * sound, music, quality, joystick, ads and gift-timer fields. Most changes are saved with
 * writeData. Store callbacks (purchaseR, restoreR, initGCR) are registered with the billing and
 * game-server managers and update the same record when results arrive. Update polls the gift
 * countdown once a second.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

/// <summary>
/// Every sub-panel is looked up by child name through transform.Find. Renaming a child in the
/// prefab makes these lookups return null and throw when used.
/// </summary>
public class CoverPanel : BasePanel
{
    /// <summary>
    /// Cached in Start. onPause, onExit, onResume and onEnter do nothing to the canvas while this
    /// is still null, whereas ShowPanel calls GetComponent directly.
    /// </summary>
    CanvasGroup canvasG;
    public GameObject ItemButton;
    public GameObject RolerButton;
    public GameObject RankButton;
    public GameObject SafeButton;
    public GameObject SetupButton;
    public GameObject SafePanel;
    public GameObject StaffPanel;

    /// <summary>
    /// Holds the character list (Select_RolerContent) and the candy shop (Select_BuySugerContent).
    /// The two slide horizontally by 800 units against each other.
    /// </summary>
    public GameObject SelectPanel;
    public GameObject Select_RolerContent;
    public GameObject Select_SugerInfoPanel;
    public GameObject Select_BuySugerContent;
    public GameObject MusicButton;
    public GameObject SoundButton;
    public GameObject StaffButton;

    public GameObject RebuyButton;
    public GameObject RemoveAdsButton;
    public GameObject SugerBugButton;
    /// <summary>
    /// Each _Y/_N pair is chosen by a flag. The sound and music sprites follow isSound and isMusic.
    /// Suger_Y shows while the character list is visible and Suger_N while the shop is visible.
    /// </summary>
    public Sprite Sound_Y;
    public Sprite Sound_N;
    public Sprite Music_Y;
    public Sprite Music_N;
    public Sprite Suger_Y;
    public Sprite Suger_N;

    /// <summary>
    /// Its Image is faded to 0.6 alpha behind the gift panel, and its raycastTarget is switched on
    /// and off around a gift so that taps behind it are caught.
    /// </summary>
    public GameObject V2Panel;

    public GameObject SetupPanel;
    public GameObject JoySelectPanel;

    public GameObject MapSelectPanel;

    public GameObject GiftPanel;
    public GameObject GiftButton;

    public GameObject JoystickButton;
    /// <summary>
    /// Set from joystickType in Click_Joystick. Their selection callbacks are Click_Joystick_A to
    /// Click_Joystick_D.
    /// </summary>
    public Toggle JoySelect_A, JoySelect_B, JoySelect_C, JoySelect_D;
    /// <summary>
    /// Whether the four menu buttons are fanned out. Flipped by Click_ShowItem and cleared by
    /// ShowPanel, Click_Play and the state-3 close path.
    /// </summary>
    bool _isShowItem = false;
    /// <summary>
    /// Toggled by Click_SetupButton on each tap to choose between opening and closing SetupPanel.
    /// </summary>
    bool _isShowSetup = false;
    /// <summary>
    /// Set only in BuySuger's tween completion, so it changes after the 0.5 s slide ends. While
    /// true, Click_RolerByView ignores taps.
    /// </summary>
    bool _isShowBuy = false;
    /// <summary>
    /// Accumulates frame time in Update and is reset to 0 each time it passes one second.
    /// </summary>
    float _refGiftTimer = 0;
    /// <summary>
    /// True from Click_Gift until the close fade in Click_CloseGift completes. While true, Update
    /// stops polling RefGiftTime.
    /// </summary>
    bool _isOpened = false;
    /// <summary>
    /// Set when ShowPanel grants the character at index 24. Click_CloseGift reads it to select that
    /// character once the gift panel is dismissed.
    /// </summary>
    bool _isInRolerGift = false;
    /// <summary>
    /// Click_Joystick assigns the toggles' isOn values before setting this flag, so any
    /// Click_Joystick_X call raised by those assignments returns without saving.
    /// CloseAndSave_Joystick clears it again.
    /// </summary>
    bool isJoyOpen = false;
    void Start()
    {
        if (canvasG == null)
        {
            canvasG = GetComponent<CanvasGroup>();
        }
    }

    /// <summary>
    /// Pops the top panel from UIManager. The fade-outs in Click_Play and Click_Level pass it as
    /// their completion callback.
    /// </summary>
    public void OnClosePanel()
    {
        UIManager.Instance.popPanel();
    }

    /// <summary>
    /// Enum.Parse is case-sensitive and throws ArgumentException when the string is not a
    /// UIPanelType member name.
    /// </summary>
    public void OnPushPanel(string type)
    {
        UIPanelType uiType = (UIPanelType)Enum.Parse(typeof(UIPanelType), type);
        UIManager.Instance.pushPanel(uiType);
    }

    /// <summary>
    /// Keeps the menu visible but stops it receiving input while another panel is stacked on top.
    /// </summary>
    public override void onPause()
    {
        if (canvasG == null)
        {
            return;
        }
        canvasG.blocksRaycasts = false;
    }

    /// <summary>
    /// Hides the panel completely and deactivates the GameObject, so Update stops running until
    /// onEnter calls ShowPanel again.
    /// </summary>
    public override void onExit()
    {
        if (canvasG == null)
        {
            return;
        }
        canvasG.blocksRaycasts = false;
        canvasG.alpha = 0;
        gameObject.SetActive(false);
    }

    public override void onResume()
    {
        if (canvasG == null)
        {
            return;
        }
        canvasG.blocksRaycasts = true;
        canvasG.alpha = 1;
    }

    /// <summary>
    /// ShowPanel runs first and re-activates the object before the cached canvas is restored to
    /// full alpha and input.
    /// </summary>
    public override void onEnter()
    {
        ShowPanel();
        if (canvasG == null)
        {
            return;
        }
        canvasG.blocksRaycasts = true;
        canvasG.alpha = 1;
    }

    void Update()
    {
        // activeSelf is checked, and polling pauses while a gift is open, so RefGiftTime does not
        // overwrite the timer that Click_Gift just reset.
        if (gameObject.activeSelf && !_isOpened)
        {
            _refGiftTimer += Time.deltaTime;
            // At 60 frames per second the sum passes 1 after about 61 frames, giving roughly one
            // countdown refresh per second. Resetting to 0 drops the fractional remainder.
            if (_refGiftTimer > 1)
            {
                _refGiftTimer = 0;
                RefGiftTime();
            }
        }
    }

    /// <summary>
    /// Resets the menu to its collapsed starting layout. It then branches on CurState: outside
    /// state 3 the canvas fades in and the item menu expands; in state 3 it goes straight to
    /// character selection. Input stays blocked until the chosen branch's callback re-enables
    /// blocksRaycasts.
    /// </summary>
    void ShowPanel()
    {
        _isShowItem = false;
        _isShowSetup = false;
        gameObject.SetActive(true);
        SelectPanel.SetActive(false);
        StaffPanel.SetActive(false);
        SafePanel.SetActive(false);
        SetupPanel.SetActive(false);
        JoySelectPanel.SetActive(false);
        MapSelectPanel.SetActive(false);

        // Uses GetComponent rather than canvasG, so this also works when ShowPanel runs before
        // Start has cached the component.
        GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().blocksRaycasts = false;

        // A Y scale of +0.5 is the collapsed orientation of the item button. The expand paths flip
        // it to -0.5.
        ItemButton.GetComponent<RectTransform>().localScale = new Vector3(0.5f, 0.5f, 0.5f);
        ItemButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        // Parks the gift button at y 100, the same spot Click_RolerButton sends it to. The later
        // slide moves it to -65. DOKill stops any punch-rotation loop started by RefGiftTime.
        GiftButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(90, 100);
        GiftButton.GetComponent<Button>().interactable = false;
        GiftButton.transform.DOKill();

        RolerButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        RankButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        SafeButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        SetupButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        RolerButton.SetActive(false);
        RankButton.SetActive(false);
        SafeButton.SetActive(false);
        SetupButton.SetActive(false);
        MusicButton.GetComponent<Image>().sprite = (GameDataManager.gameParam.isMusic == true) ? Music_Y : Music_N;
        SoundButton.GetComponent<Image>().sprite = (GameDataManager.gameParam.isSound == true) ? Sound_Y : Sound_N;
        RolerButton.transform.Find("Mark").gameObject.SetActive(false);
        RankButton.transform.Find("Mark").gameObject.SetActive(false);
        SetupButton.transform.Find("Mark").gameObject.SetActive(false);

        // On first run, before the privacy text is accepted, SafePanel opens without a click sound
        // and sound is forced off. Click_Accept turns sound back on.
        if (GameDataManager.gameParam.isAccept == false)
        {
            Click_SafeButton();
            GameDataManager.gameParam.isSound = false;
        }

        if (GameManager.get.CurState != 3)
        {
            // The item menu expands only after the 0.25 s fade-in completes.
            GetComponent<CanvasGroup>().DOFade(1, 0.25f).OnComplete(() =>
            {
                Click_ShowItem();
                // RolerConfig is a string of '0'/'1' flags, one per character. A '0' at index 24
                // means the gift character has not been granted yet. The string must be at least
                // 25 characters long, or the indexer throws.
                if (GameDataManager.gameParam.RolerConfig[24] == '0')
                {
                    GameDataManager.gameParam.hasNew = true;
                    _isInRolerGift = true;
                    string nSelect = GameDataManager.gameParam.RolerConfig;
                    // Strings are immutable, so the flag is replaced by removing one character and
                    // inserting "1". For example, a '0' at position 24 becomes '1' and the length
                    // stays the same.
                    nSelect = nSelect.Remove(24, 1);
                    nSelect = nSelect.Insert(24, "1");
                    GameDataManager.gameParam.RolerConfig = nSelect;
                    // The flag is saved before the gift panel appears, so the grant is not
                    // repeated if the game stops while the panel is showing.
                    GameDataManager.Instance.writeData();
                    // Big5 languages get a smaller title (40 rather than 50) with extra line
                    // spacing of 1.25.
                    if (MUtils.Instance.isLanguageBig5(GameDataManager.gameParam.language))
                    {
                        GiftPanel.transform.Find("Text_Title").GetComponent<Text>().fontSize = 40;
                        GiftPanel.transform.Find("Text_Title").GetComponent<Text>().lineSpacing = 1.25f;
                    }
                    else
                    {
                        GiftPanel.transform.Find("Text_Title").GetComponent<Text>().fontSize = 50;
                        GiftPanel.transform.Find("Text_Title").GetComponent<Text>().lineSpacing = 1f;
                    }
                    GiftPanel.transform.Find("Text_Title").GetComponent<Text>().text = TextDataManager.Instance.TextDict["RolerGift_Title"];
                    GiftPanel.transform.Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["RolerGift_Tap"];
                    GameManager.get.GetGift();
                    GiftPanel.transform.Find("SugerImage").gameObject.SetActive(false);
                    GiftPanel.transform.Find("RolerImage").gameObject.SetActive(true);
                    GiftPanel.transform.Find("ItemSparkleYellow").transform.localScale = Vector3.one;
                    // The gift panel is shown only when the MUtils.DoBeforeTime callback runs.
                    // That callback also re-enables canvas input, which stays off from the reset
                    // above until then.
                    MUtils.Instance.DoBeforeTime(MUtils.DefTag, 3, (a, b) =>
                    {
                        V2Panel.GetComponent<Image>().DOFade(0.6f, 0.4f);
                        GiftPanel.GetComponent<Image>().raycastTarget = true;
                        GiftPanel.SetActive(true);
                        GetComponent<CanvasGroup>().blocksRaycasts = true;
                        if (GameDataManager.gameParam.isSound)
                        {
                            AudioController.Instance.SoundPlay("VFX_GiftBoxOpen", 0.6f);
                        }
                    });
                }
                else
                {
                    // No gift to show, so the gift button slides from 100 to -65 with an overshoot
                    // ease after a one-second delay.
                    GiftButton.GetComponent<RectTransform>().DOAnchorPosY(-65, 0.5f).SetEase(Ease.OutBack).SetDelay(1f);
                    GetComponent<CanvasGroup>().blocksRaycasts = true;
                }
            });
        }
        else
        {
            // In state 3 the item button fades out quickly and is flipped to the expanded
            // orientation before Click_RolerButton opens character selection.
            ItemButton.GetComponent<Image>().DOFade(0, 0.05f).OnComplete(() =>
            {
                ItemButton.GetComponent<RectTransform>().localScale = new Vector3(0.5f, -0.5f, 0.5f);
                GetComponent<CanvasGroup>().blocksRaycasts = true;
                Click_RolerButton();
            });
        }
        // These run on both branches, right after the tweens are started rather than after they
        // finish.
        GameManager.get.CheckAchievements();
        RefGiftTime();
    }

    /// <summary>
    /// Completion callback given to GameServerManager.OpenServer by Click_AchievementsButton on the
    /// Google build, where isR reports whether the connection succeeded. It re-enables the Rank
    /// button that this build disabled. On success it first submits only scores above zero, then
    /// checks and shows achievements.
    /// </summary>
    void initGCR(bool isR)
    {
        RankButton.transform.GetComponent<Button>().interactable = true;
        if (isR)
        {
            if (GameDataManager.gameParam.maxDis > 0)
            {
                GameServerManager.Instance.SubmitScore("YOUR_LEADERBOARD_DISTANCE_ID", GameDataManager.gameParam.maxDis);
            }
            if (GameDataManager.gameParam.maxSuger > 0)
            {
                GameServerManager.Instance.SubmitScore("YOUR_LEADERBOARD_CANDY_ID", GameDataManager.gameParam.maxSuger);
            }
            GameManager.get.CheckAchievements();
            GameServerManager.Instance.ShowAchievements();
        }
        else
        {
            MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_connect_Failed"], "OK");
        }
    }

    /// <summary>
    /// Result callback registered with BillingServerManager, receiving the product id and success
    /// flag. Each candy pack adds its fixed amount, saves, and raises maxSuger when the new total
    /// exceeds it. Larger packs get longer counter animations (0.7, 1 and 1.5 s), but only in state
    /// 3. Every candy case re-enables the shop input that Click_Buy_A/B/C switched off, whatever
    /// the outcome.
    /// </summary>
    void purchaseR(string id, bool isR)
    {
        print("最后反馈:" + id + isR.ToString());
        switch (id)
        {
            case "candy_300":
                if (isR)//購買成功
                {
                    // Example: with curSuger 250 and maxSuger 400, buying 300 gives 550. That
                    // exceeds 400, so maxSuger becomes 550 and is submitted if the game server is
                    // working.
                    GameDataManager.gameParam.curSuger += 300;
                    GameDataManager.Instance.writeData();
                    if (GameManager.get.CurState == 3)
                    {
                        updateSugerInSugerInfo(0.7f);
                    }
                    MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_Inapp_Success"], "OK");
                    if (GameDataManager.gameParam.maxSuger < GameDataManager.gameParam.curSuger)
                    {
                        GameDataManager.gameParam.maxSuger = GameDataManager.gameParam.curSuger;
                        GameDataManager.Instance.writeData();
                        if (GameServerManager.Instance.IsWorking)
                        {
                            GameServerManager.Instance.SubmitScore("YOUR_LEADERBOARD_CANDY_ID", GameDataManager.gameParam.maxSuger);
                        }
                    }
                }
                else
                {
                    MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_Inapp_Cancel"], "OK");
                }
                // Runs on both success and cancel, so the shop becomes tappable again after any
                // result for this id.
                Select_BuySugerContent.GetComponent<CanvasGroup>().blocksRaycasts = true;
                break;
            case "candy_900":
                if (isR)//購買成功
                {
                    GameDataManager.gameParam.curSuger += 900;
                    GameDataManager.Instance.writeData();
                    if (GameManager.get.CurState == 3)
                    {
                        updateSugerInSugerInfo(1);
                    }
                    MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_Inapp_Success"], "OK");
                    if (GameDataManager.gameParam.maxSuger < GameDataManager.gameParam.curSuger)
                    {
                        GameDataManager.gameParam.maxSuger = GameDataManager.gameParam.curSuger;
                        GameDataManager.Instance.writeData();
                        if (GameServerManager.Instance.IsWorking)
                        {
                            GameServerManager.Instance.SubmitScore("YOUR_LEADERBOARD_CANDY_ID", GameDataManager.gameParam.maxSuger);
                        }
                    }
                }
                else
                {
                    MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_Inapp_Cancel"], "OK");
                }
                Select_BuySugerContent.GetComponent<CanvasGroup>().blocksRaycasts = true;
                break;
            case "candy_3000":
                if (isR)//購買成功
                {
                    GameDataManager.gameParam.curSuger += 3000;
                    GameDataManager.Instance.writeData();
                    if (GameManager.get.CurState == 3)
                    {
                        updateSugerInSugerInfo(1.5f);
                    }
                    MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_Inapp_Success"], "OK");
                    if (GameDataManager.gameParam.maxSuger < GameDataManager.gameParam.curSuger)
                    {
                        GameDataManager.gameParam.maxSuger = GameDataManager.gameParam.curSuger;
                        GameDataManager.Instance.writeData();
                        if (GameServerManager.Instance.IsWorking)
                        {
                            GameServerManager.Instance.SubmitScore("YOUR_LEADERBOARD_CANDY_ID", GameDataManager.gameParam.maxSuger);
                        }
                    }
                }
                else
                {
                    MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_Inapp_Cancel"], "OK");
                }
                Select_BuySugerContent.GetComponent<CanvasGroup>().blocksRaycasts = true;
                break;
            // Reached only through restoreR, which forwards a restored "removeads_01" under this
            // id. The ad flags change exactly as for a purchase, with a restore message.
            case "Rstore":
                if (isR)//還原購買成功
                {
                    GameDataManager.gameParam.isShowAds = false;
                    // adsTime is the progress counter that type "D" characters compare against
                    // their threshold, so each ad removal or restore adds 5 toward those unlocks.
                    GameDataManager.gameParam.adsTime += 5;
                    GameDataManager.Instance.writeData();
                    MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_Restored_Success"], "OK");
                    // isShowAds has just become false, so both buttons end up non-interactable.
                    RebuyButton.gameObject.GetComponent<Button>().interactable = (GameDataManager.gameParam.isShowAds) ? true : false;
                    RemoveAdsButton.gameObject.GetComponent<Button>().interactable = (GameDataManager.gameParam.isShowAds) ? true : false;
                }
                else
                {
                    // On failure the buttons go back to whatever isShowAds currently allows,
                    // undoing the disable done in Click_RemoveAds and Click_Restore.
                    MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_Inapp_Cancel"], "OK");
                    RebuyButton.gameObject.GetComponent<Button>().interactable = (GameDataManager.gameParam.isShowAds) ? true : false;
                    RemoveAdsButton.gameObject.GetComponent<Button>().interactable = (GameDataManager.gameParam.isShowAds) ? true : false;
                }
                break;
            case "removeads_01":
                if (isR)//購買成功
                {
                    GameDataManager.gameParam.isShowAds = false;
                    GameDataManager.gameParam.adsTime += 5;
                    GameDataManager.Instance.writeData();
                    MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_RemoveAds_Success"], "OK");
                    RebuyButton.gameObject.GetComponent<Button>().interactable = (GameDataManager.gameParam.isShowAds) ? true : false;
                    RemoveAdsButton.gameObject.GetComponent<Button>().interactable = (GameDataManager.gameParam.isShowAds) ? true : false;
                }
                else
                {
                    RebuyButton.gameObject.GetComponent<Button>().interactable = (GameDataManager.gameParam.isShowAds) ? true : false;
                    RemoveAdsButton.gameObject.GetComponent<Button>().interactable = (GameDataManager.gameParam.isShowAds) ? true : false;
                    MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_Inapp_Cancel"], "OK");
                }
                break;
            // Unknown ids change nothing here, but a success flag still plays the sound and
            // triggers the achievement check below.
            default:
                break;
        }
        // After any successful result a sound plays and CheckAchievements is scheduled through
        // MUtils.DoBeforeTime rather than called directly.
        if (isR)
        {
            if (GameDataManager.gameParam.isSound)
            {
                AudioController.Instance.SoundPlay("Notfication_Success");
            }
            MUtils.Instance.DoBeforeTime(MUtils.DefTag, 1, (a, b) =>
            {
                GameManager.get.CheckAchievements();
            });
        }
    }

    /// <summary>
    /// Restore callback. Only a successful restore of "removeads_01" is handled as a success, by
    /// passing it on to purchaseR as "Rstore". Any other id, or a failure, shows the restore-failed
    /// message and resets both ad buttons from isShowAds.
    /// </summary>
    void restoreR(string id, bool isR)
    {
        if (isR)
        {
            if (id == "removeads_01")
            {
                purchaseR("Rstore", true);
            }
            else
            {
                MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_Restored_Failed"], "OK");
                RebuyButton.gameObject.GetComponent<Button>().interactable = (GameDataManager.gameParam.isShowAds) ? true : false;
                RemoveAdsButton.gameObject.GetComponent<Button>().interactable = (GameDataManager.gameParam.isShowAds) ? true : false;
            }
        }
        else
        {
            MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_Restored_Failed"], "OK");
            RebuyButton.gameObject.GetComponent<Button>().interactable = (GameDataManager.gameParam.isShowAds) ? true : false;
            RemoveAdsButton.gameObject.GetComponent<Button>().interactable = (GameDataManager.gameParam.isShowAds) ? true : false;
        }
    }

    void playClickSound()
    {
        if (GameDataManager.gameParam.isSound)
        {
            AudioController.Instance.SoundPlay("Button", 0.6f);
        }
    }

    /// <summary>
    /// Handles the item button. _isShowBuy is cleared even though the shop position is not moved
    /// here. In state 0 each tap expands or collapses the four menu buttons. In state 3 it closes
    /// character selection and brings the gift button back. Any other state only plays the sound.
    /// </summary>
    public void Click_ShowItem()
    {
        if (GameDataManager.gameParam.isSound)
        {
            AudioController.Instance.SoundPlay("itemButton", 0.6f);
        }
        _isShowBuy = false;
        if (GameManager.get.CurState == 0)//主菜单
        {
            _isShowItem = !_isShowItem;
            if (_isShowItem)
            {
                _isShowSetup = false;
                // Buttons are activated before fading in. When collapsing, they are deactivated
                // only in the completion callback, after their fade-out has run.
                RolerButton.SetActive(true);
                RankButton.SetActive(true);
                SafeButton.SetActive(true);
                SetupButton.SetActive(true);
                // DOKill cancels an unfinished fade and its completion callback, so rapid taps do
                // not leave an older callback to flip the scale back afterwards.
                ItemButton.GetComponent<Image>().DOKill();
                ItemButton.GetComponent<Image>().DOFade(0, 0.25f).OnComplete(() => {
                    ItemButton.GetComponent<RectTransform>().localScale = new Vector3(0.5f, -0.5f, 0.5f);
                    ItemButton.GetComponent<Image>().DOFade(0.5f, 0.3f).SetDelay(0.15f);
                    // The new-content badges appear only after the expand animation completes.
                    // They are driven by hasNew, hasNewAchievement and hasNewConfig.
                    RolerButton.transform.Find("Mark").gameObject.SetActive(GameDataManager.gameParam.hasNew);
                    RankButton.transform.Find("Mark").gameObject.SetActive(GameDataManager.gameParam.hasNewAchievement);
                    SetupButton.transform.Find("Mark").gameObject.SetActive(GameDataManager.gameParam.hasNewConfig);
                });
                // Staggered delays make the buttons fade in one after another from 0.05 s to 0.2
                // s. The collapse branch reverses the order.
                RolerButton.GetComponent<Image>().DOFade(1, 0.2f).SetDelay(0.05f);
                RankButton.GetComponent<Image>().DOFade(1, 0.2f).SetDelay(0.1f);
                SafeButton.GetComponent<Image>().DOFade(1, 0.2f).SetDelay(0.15f);
                SetupButton.GetComponent<Image>().DOFade(1, 0.2f).SetDelay(0.2f);
            }
            else
            {
                RolerButton.transform.Find("Mark").gameObject.SetActive(false);
                RankButton.transform.Find("Mark").gameObject.SetActive(false);
                SetupButton.transform.Find("Mark").gameObject.SetActive(false);
                ItemButton.GetComponent<Image>().DOKill();
                ItemButton.GetComponent<Image>().DOFade(0, 0.3f).SetDelay(0.1f).OnComplete(() => {
                    ItemButton.GetComponent<RectTransform>().localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    ItemButton.GetComponent<Image>().DOFade(0.2f, 0.3f).SetDelay(0.15f);
                    RolerButton.SetActive(false);
                    RankButton.SetActive(false);
                    SafeButton.SetActive(false);
                    SetupButton.SetActive(false);
                });
                RolerButton.GetComponent<Image>().DOFade(0, 0.2f).SetDelay(0.2f);
                RankButton.GetComponent<Image>().DOFade(0, 0.2f).SetDelay(0.15f);
                SafeButton.GetComponent<Image>().DOFade(0, 0.2f).SetDelay(0.1f);
                SetupButton.GetComponent<Image>().DOFade(0, 0.2f).SetDelay(0.05f);
            }
        }
        else if (GameManager.get.CurState == 3)//游戏中
        {
            // Both canvases stop taking input until the gift button's slide back to -65 completes.
            // That completion restores the cover canvas; SelectPanel is deactivated instead.
            SelectPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
            GetComponent<CanvasGroup>().blocksRaycasts = false;
            ItemButton.GetComponent<Image>().DOKill();
            ItemButton.GetComponent<Image>().DOFade(0, 0.3f).SetDelay(0.1f).OnComplete(() => {
                // Undoes the 150-degree rotation and the flipped scale that Click_RolerButton
                // applied to the item button.
                ItemButton.GetComponent<RectTransform>().rotation = Quaternion.identity;
                ItemButton.GetComponent<RectTransform>().localScale = new Vector3(0.5f, 0.5f, 0.5f);
                ItemButton.GetComponent<Image>().DOFade(0.2f, 0.3f).SetDelay(0.15f);
                _isShowItem = false;
                GameManager.get.CloseSelect();
                SelectPanel.GetComponent<CanvasGroup>().DOFade(0, 0.3f).OnComplete(() =>
                {
                    SelectPanel.SetActive(false);
                });
                RefGiftTime();
                GiftButton.GetComponent<RectTransform>().DOAnchorPosY(-65, 0.5f).SetEase(Ease.OutBack).SetDelay(1f).OnComplete(() => {
                    GetComponent<CanvasGroup>().blocksRaycasts = true;
                });
            });
        }
    }

    /// <summary>
    /// Saves first, so the character picked in Click_RolerByView (which is not saved there) is
    /// stored. In state 0 it opens the map selector with refreshed scene buttons and the candy
    /// count. In state 3 it fades the cover out over 1 s, closes it with OnClosePanel, and calls
    /// SelectPlay right away, without waiting for the fade.
    /// </summary>
    public void Click_Play()
    {
        GameDataManager.Instance.writeData();
        if (GameManager.get.CurState == 0)//主菜单
        {
            if (GameDataManager.gameParam.isSound)
            {
                AudioController.Instance.SoundPlay("beginButton", 0.6f);
            }
            updateScene();
            MapSelectPanel.transform.Find("SugerPanel").Find("Text").transform.GetComponent<Text>().text = GameDataManager.gameParam.curSuger.ToString();

            // On a first restart a white tip is shown, then fades out over 1 s after a 2 s delay.
            // Big5 languages use size 27 instead of 40.
            if (GameDataManager.gameParam.isFirstRestart == true)
            {
                MapSelectPanel.transform.Find("SugerPanel").Find("Tip").GetComponent<Text>().fontSize = MUtils.Instance.isLanguageBig5(GameDataManager.gameParam.language) ? 27 : 40;
                MapSelectPanel.transform.Find("SugerPanel").Find("Tip").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Tip_Scene_A"];
                MapSelectPanel.transform.Find("SugerPanel").Find("Tip").GetComponent<Text>().color = Color.white;
                MapSelectPanel.transform.Find("SugerPanel").Find("Tip").GetComponent<Text>().DOFade(0, 1).SetDelay(2);
            }
            MapSelectPanel.transform.Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["MapPanel_Tap"];
            // The fade is killed and alpha reset to 0 before activation, so reopening during a
            // fade-out always starts the fade-in from fully transparent.
            MapSelectPanel.transform.GetComponent<CanvasGroup>().DOKill();
            MapSelectPanel.transform.GetComponent<CanvasGroup>().alpha = 0;
            MapSelectPanel.SetActive(true);
            MapSelectPanel.transform.GetComponent<CanvasGroup>().DOFade(1, 0.8f);
        }
        else if (GameManager.get.CurState == 3)//游戏中
        {
            ItemButton.GetComponent<Image>().DOKill();
            SelectPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
            ItemButton.GetComponent<Image>().DOFade(0, 0.3f).SetDelay(0.15f).OnComplete(() => {
                ItemButton.GetComponent<RectTransform>().rotation = Quaternion.identity;
                ItemButton.GetComponent<RectTransform>().localScale = new Vector3(0.5f, 0.5f, 0.5f);
            });
            _isShowItem = false;
            GetComponent<CanvasGroup>().blocksRaycasts = false;
            GetComponent<CanvasGroup>().DOFade(0, 1f).OnComplete(OnClosePanel);
            GameManager.get.SelectPlay();
        }
    }

    /// <summary>
    /// Refreshes each scene button under ButtonView. Children must be named "0", "1" and so on up
    /// to childCount-1, matching the indices of ALLSceneUnlockParam and SceneConfig. Entry [0]
    /// gives the unlock type and, for "B", entry [1] gives the candy cost as an integer string.
    /// </summary>
    void updateScene()
    {
        for (int i = 0; i < MapSelectPanel.transform.Find("ButtonView").transform.childCount; i++)
        {
            GameObject _item = MapSelectPanel.transform.Find("ButtonView").transform.Find(i.ToString()).gameObject;
            // Each refresh clears the previous pulse tween, scale and selection ring, so calling
            // this again does not stack loops.
            _item.transform.DOKill();
            _item.transform.localScale = Vector3.one;
            _item.transform.Find("VFX_Ring").gameObject.SetActive(false);
            // Type "A" scenes are left as laid out. Only "B" scenes are restyled by their unlocked
            // flag and affordability.
            switch (GameManager.get.ALLSceneUnlockParam[i][0])
            {
                case "A":
                    break;
                case "B":
                    if (GameDataManager.gameParam.SceneConfig[i] == '1')
                    {
                        _item.transform.GetComponent<Image>().color = Color.white;
                        _item.transform.Find("Text").gameObject.SetActive(false);
                        _item.transform.Find("Tip").gameObject.SetActive(false);
                        _item.transform.Find("Image").gameObject.SetActive(false);
                    }
                    else
                    {
                        if (MUtils.Instance.isLanguageBig5(GameDataManager.gameParam.language))
                        {
                            _item.transform.Find("Tip").GetComponent<Text>().fontSize = 25;
                            _item.transform.Find("Tip").GetComponent<Text>().lineSpacing = 1.35f;
                        }
                        else
                        {
                            _item.transform.Find("Tip").GetComponent<Text>().fontSize = 40;
                            _item.transform.Find("Tip").GetComponent<Text>().lineSpacing = 1f;
                        }
                        _item.transform.Find("Tip").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Tip_Scene_B"];
                        // Example: with curSuger 500 and cost "400", the price turns green and the
                        // button pulses forever between 1 and 1.05 scale. At 300 candy the price
                        // is orange and nothing pulses.
                        if (GameDataManager.gameParam.curSuger >= int.Parse(GameManager.get.ALLSceneUnlockParam[i][1]))
                        {
                            _item.transform.Find("Text").GetComponent<Text>().color = Color.green;
                            _item.transform.DOScale(1.05f, 0.4f).SetLoops(-1, LoopType.Yoyo);
                        }
                        else
                        {
                            _item.transform.Find("Text").GetComponent<Text>().color = new Color(1, 0.569f, 0.07f);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Opens the character selection view. It always resets the carousel to the character list,
    /// refreshes the candy label and all items, then swaps the menu for SelectPanel once the item
    /// button has faded. SelectPanel takes input only after its own fade-in completes. ShowSelect
    /// is skipped in state 3, where ShowPanel calls this method directly.
    /// </summary>
    public void Click_RolerButton()
    {
        // Hides the badge objects only. The hasNew flags themselves are left unchanged here.
        RolerButton.transform.Find("Mark").gameObject.SetActive(false);
        RankButton.transform.Find("Mark").gameObject.SetActive(false);
        SetupButton.transform.Find("Mark").gameObject.SetActive(false);
        if (GameManager.get.CurState != 3)
        {
            playClickSound();
        }
        SugerBugButton.GetComponent<Image>().sprite = Suger_Y;
        Select_BuySugerContent.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(800, 0);
        Select_RolerContent.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        GiftButton.GetComponent<RectTransform>().DOAnchorPosY(100, 0.4f).SetDelay(0.5f);
        // A zero tween time writes the number straight into the label, which later animated
        // updates parse as their starting value.
        updateSugerInSugerInfo();
        updateRoler();
        ItemButton.GetComponent<Image>().DOKill();
        ItemButton.GetComponent<Image>().DOFade(0, 0.4f).SetDelay(0.1f).OnComplete(() => {
            // The 150-degree rotation marks the item button as the close control for this view.
            // Click_ShowItem and Click_Play reset it to identity.
            ItemButton.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0, 150));
            ItemButton.GetComponent<Image>().DOFade(0.2f, 0.3f).SetDelay(0.15f);

            RolerButton.SetActive(false);
            RankButton.SetActive(false);
            SafeButton.SetActive(false);
            SetupButton.SetActive(false);

            SelectPanel.GetComponent<CanvasGroup>().alpha = 0;
            SelectPanel.SetActive(true);
            SelectPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
            SelectPanel.GetComponent<CanvasGroup>().DOFade(1, 0.3f).SetDelay(0.1f).OnComplete(() => {
                SelectPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
            });
        });
        RolerButton.GetComponent<Image>().DOFade(0, 0.2f).SetDelay(0.2f);
        RankButton.GetComponent<Image>().DOFade(0, 0.2f).SetDelay(0.15f);
        SafeButton.GetComponent<Image>().DOFade(0, 0.2f).SetDelay(0.1f);
        SetupButton.GetComponent<Image>().DOFade(0, 0.2f).SetDelay(0.05f);
        if (GameManager.get.CurState != 3)
        {
            GameManager.get.ShowSelect(true);
        }
    }

    /// <summary>
    /// Restyles every character item, whose children must be named by index to match AllUnlockParam
    /// and RolerConfig. An image alpha below 0.9 is taken to mean the item has not been lit yet, so
    /// only those go through the per-type unlock check. Items already white just get their
    /// selection label set or cleared. The selected item's label is orange with a purple outline,
    /// at size 60 for "EN" and 40 otherwise.
    /// </summary>
    void updateRoler()
    {
        for (int i = 0; i < Select_RolerContent.transform.childCount; i++)
        {
            GameObject _item = Select_RolerContent.transform.Find(i.ToString()).gameObject;
            if (_item.transform.GetComponent<Image>().color.a < 0.9f)
            {
                switch (GameManager.get.AllUnlockParam[i][0])
                {
                    // "A" characters are always available. "B" costs candy, "C" needs a maxDis
                    // score, "D" needs an adsTime count, and "E" is lit only when its RolerConfig
                    // flag is set. Entry [1] holds each threshold as an integer string.
                    case "A":
                        _item.transform.GetComponent<Image>().color = Color.white;
                        if (GameDataManager.gameParam.curRoler == i)
                        {
                            _item.transform.Find("Text").GetComponent<Text>().fontSize = (GameDataManager.gameParam.language == "EN") ? 60 : 40;
                            _item.transform.Find("Text").GetComponent<Text>().color = new Color(1, 0.64f, 0, 1);
                            _item.transform.Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["SelectPanel_Select"];
                            _item.transform.Find("Text").GetComponent<Outline>().effectColor = new Color(0.7411765f, 0, 0.9058824f);
                        }
                        else
                        {
                            _item.transform.Find("Text").GetComponent<Text>().text = "";
                        }
                        break;
                    case "B":
                        if (GameDataManager.gameParam.RolerConfig[i] == '1')
                        {
                            _item.transform.GetComponent<Image>().color = Color.white;
                            _item.transform.Find("Image").gameObject.SetActive(false);
                            if (GameDataManager.gameParam.curRoler == i)
                            {
                                _item.transform.Find("Text").GetComponent<Text>().fontSize = (GameDataManager.gameParam.language == "EN") ? 60 : 40;
                                _item.transform.Find("Text").GetComponent<Text>().color = new Color(1, 0.64f, 0, 1);
                                _item.transform.Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["SelectPanel_Select"];
                                _item.transform.Find("Text").GetComponent<Outline>().effectColor = new Color(0.7411765f, 0, 0.9058824f);
                            }
                            else
                            {
                                _item.transform.Find("Text").GetComponent<Text>().text = "";
                            }
                        }
                        else
                        {
                            // Only the colour changes for a locked "B" item: green when curSuger
                            // meets the price, orange otherwise.
                            if (GameDataManager.gameParam.curSuger >= int.Parse(GameManager.get.AllUnlockParam[i][1]))
                            {
                                _item.transform.Find("Text").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                _item.transform.Find("Text").GetComponent<Text>().color = new Color(1, 0.325f, 0);
                            }
                        }
                        break;
                    case "C":
                        if (GameDataManager.gameParam.RolerConfig[i] == '1')
                        {
                            _item.transform.GetComponent<Image>().color = Color.white;
                            if (GameDataManager.gameParam.curRoler == i)
                            {
                                _item.transform.Find("Text").GetComponent<Text>().fontSize = (GameDataManager.gameParam.language == "EN") ? 60 : 40;
                                _item.transform.Find("Text").GetComponent<Text>().color = new Color(1, 0.64f, 0, 1);
                                _item.transform.Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["SelectPanel_Select"];
                                _item.transform.Find("Text").GetComponent<Outline>().effectColor = new Color(0.7411765f, 0, 0.9058824f);
                            }
                            else
                            {
                                _item.transform.Find("Text").GetComponent<Text>().text = "";
                            }
                        }
                        else
                        {
                            // Example: with maxDis 120 and threshold "300", the label reads
                            // "jumped", a line break, then "120/300", in orange until maxDis
                            // reaches 300.
                            _item.transform.Find("Text").GetComponent<Text>().text = "jumped\n" + GameDataManager.gameParam.maxDis + "/" + GameManager.get.AllUnlockParam[i][1];
                            if (GameDataManager.gameParam.maxDis >= int.Parse(GameManager.get.AllUnlockParam[i][1]))
                            {
                                _item.transform.Find("Text").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                _item.transform.Find("Text").GetComponent<Text>().color = new Color(1, 0.325f, 0);
                            }
                        }
                        break;
                    case "D":
                        if (GameDataManager.gameParam.RolerConfig[i] == '1')
                        {
                            _item.transform.GetComponent<Image>().color = Color.white;
                            _item.transform.Find("Image").gameObject.SetActive(false);
                            if (GameDataManager.gameParam.curRoler == i)
                            {
                                _item.transform.Find("Text").GetComponent<Text>().fontSize = (GameDataManager.gameParam.language == "EN") ? 60 : 40;
                                _item.transform.Find("Text").GetComponent<Text>().color = new Color(1, 0.64f, 0, 1);
                                _item.transform.Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["SelectPanel_Select"];
                                _item.transform.Find("Text").GetComponent<Outline>().effectColor = new Color(0.7411765f, 0, 0.9058824f);
                            }
                            else
                            {
                                _item.transform.Find("Text").GetComponent<Text>().text = "";
                            }
                        }
                        else
                        {
                            // Shows adsTime progress against the threshold. For instance " 5/10"
                            // stays orange until adsTime reaches 10.
                            _item.transform.Find("Text").GetComponent<Text>().text = " " + GameDataManager.gameParam.adsTime + "/" + GameManager.get.AllUnlockParam[i][1];
                            if (GameDataManager.gameParam.adsTime >= int.Parse(GameManager.get.AllUnlockParam[i][1]))
                            {
                                _item.transform.Find("Text").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                _item.transform.Find("Text").GetComponent<Text>().color = new Color(1, 0.325f, 0);
                            }
                        }
                        break;
                    case "E":
                        if (GameDataManager.gameParam.RolerConfig[i] == '1')
                        {
                            _item.transform.GetComponent<Image>().color = Color.white;
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (GameDataManager.gameParam.curRoler == i)
            {
                _item.transform.Find("Text").GetComponent<Text>().fontSize = (GameDataManager.gameParam.language == "EN") ? 60 : 40;
                _item.transform.Find("Text").GetComponent<Text>().color = new Color(1, 0.64f, 0, 1);
                _item.transform.Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["SelectPanel_Select"];
                _item.transform.Find("Text").GetComponent<Outline>().effectColor = new Color(0.7411765f, 0, 0.9058824f);
            }
            else
            {
                _item.transform.Find("Text").GetComponent<Text>().text = "";
            }
        }
    }

    /// <summary>
    /// Character tap handler. The id comes from the name of the tapped button, so button names must
    /// parse as integers, or int.Parse throws. Tapping the current character starts play, and
    /// tapping an owned one selects it. Tapping a locked one tries to unlock it by its type. An
    /// unlock does not select the character; a second tap does.
    /// </summary>
    public void Click_RolerByView()
    {
        if (_isShowBuy)
        {
            return;
        }

        int id = int.Parse(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);

        if (id == GameDataManager.gameParam.curRoler)
        {
            Click_Play();
            return;
        }

        if (GameDataManager.gameParam.RolerConfig[id] == '1')
        {
            if (GameDataManager.gameParam.isSound)
            {
                AudioController.Instance.SoundPlay("Button", 0.6f);
            }
            // The previous item's label is cleared by name before the new one fades in from zero
            // alpha.
            int pv = GameDataManager.gameParam.curRoler;
            Select_RolerContent.transform.Find(pv.ToString()).gameObject.transform.Find("Text").GetComponent<Text>().text = "";

            GameObject _item = Select_RolerContent.transform.Find(id.ToString()).gameObject;
            _item.transform.Find("Text").GetComponent<Text>().fontSize = (GameDataManager.gameParam.language == "EN") ? 60 : 40;
            _item.transform.Find("Text").GetComponent<Text>().color = new Color(1, 0.64f, 0, 0);
            _item.transform.Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["SelectPanel_Select"];
            _item.transform.Find("Text").GetComponent<Outline>().effectColor = new Color(0.7411765f, 0, 0.9058824f);
            _item.transform.Find("Text").GetComponent<Text>().DOFade(1, 0.2f);

            // Not saved here. The next writeData call, such as the one at the start of Click_Play,
            // stores it.
            GameDataManager.gameParam.curRoler = id;
            GameManager.get.ChangeRoler();
            return;
        }

        switch (GameManager.get.AllUnlockParam[id][0])
        {
            case "B":
                // Example: with curSuger 500 and price 300, the balance drops to 200. The counter
                // animates over 0.3 s, and updateRoler then recolours other "B" prices against the
                // new balance.
                if (GameDataManager.gameParam.curSuger >= int.Parse(GameManager.get.AllUnlockParam[id][1]))
                {
                    GameDataManager.gameParam.curSuger -= int.Parse(GameManager.get.AllUnlockParam[id][1]);
                    updateSugerInSugerInfo(0.3f);

                    GameObject _item = Select_RolerContent.transform.Find(id.ToString()).gameObject;
                    _item.transform.GetComponent<Image>().color = Color.white;
                    _item.transform.Find("Image").gameObject.SetActive(false);
                    _item.transform.Find("Text").GetComponent<Text>().text = "";

                    if (GameDataManager.gameParam.isSound)
                    {
                        AudioController.Instance.SoundPlay("Choose", 0.6f);
                    }
                    _item.transform.DOScale(1.1f, 0.15f).OnComplete(() => {
                        _item.transform.DOScale(1, 0.2f);
                    });

                    string nSelect = GameDataManager.gameParam.RolerConfig;
                    nSelect = nSelect.Remove(id, 1);
                    nSelect = nSelect.Insert(id, "1");
                    GameDataManager.gameParam.RolerConfig = nSelect;
                    GameDataManager.Instance.writeData();
                    GameManager.get.CheckAchievements();
                    updateRoler();
                }
                else
                {
                    // When candy is short, NeedSuger plays the fail sound and, on iOS and Google
                    // builds, switches to the shop.
                    NeedSuger();
                }
                break;
            case "C":
                // "C" unlocks cost nothing; reaching the maxDis threshold is enough. Below the
                // threshold the tap does nothing.
                if (GameDataManager.gameParam.maxDis >= int.Parse(GameManager.get.AllUnlockParam[id][1]))
                {
                    GameObject _item = Select_RolerContent.transform.Find(id.ToString()).gameObject;
                    _item.transform.GetComponent<Image>().color = Color.white;
                    _item.transform.Find("Text").GetComponent<Text>().text = "";

                    if (GameDataManager.gameParam.isSound)
                    {
                        AudioController.Instance.SoundPlay("Choose", 0.6f);
                    }
                    _item.transform.DOScale(1.1f, 0.15f).OnComplete(() => {
                        _item.transform.DOScale(1, 0.2f);
                    });
                    string nSelect = GameDataManager.gameParam.RolerConfig;
                    nSelect = nSelect.Remove(id, 1);
                    nSelect = nSelect.Insert(id, "1");
                    GameDataManager.gameParam.RolerConfig = nSelect;
                    GameDataManager.Instance.writeData();
                    GameManager.get.CheckAchievements();
                }
                break;
            case "D":
                if (GameDataManager.gameParam.adsTime >= int.Parse(GameManager.get.AllUnlockParam[id][1]))
                {
                    GameObject _item = Select_RolerContent.transform.Find(id.ToString()).gameObject;
                    _item.transform.GetComponent<Image>().color = Color.white;
                    _item.transform.Find("Image").gameObject.SetActive(false);
                    _item.transform.Find("Text").GetComponent<Text>().text = "";

                    if (GameDataManager.gameParam.isSound)
                    {
                        AudioController.Instance.SoundPlay("Choose", 0.6f);
                    }
                    _item.transform.DOScale(1.1f, 0.15f).OnComplete(() => {
                        _item.transform.DOScale(1, 0.2f);
                    });

                    string nSelect = GameDataManager.gameParam.RolerConfig;
                    nSelect = nSelect.Remove(id, 1);
                    nSelect = nSelect.Insert(id, "1");
                    GameDataManager.gameParam.RolerConfig = nSelect;
                    GameDataManager.Instance.writeData();
                    GameManager.get.CheckAchievements();
                }
                else if (GameDataManager.gameParam.isShowAds == false)
                {
                    GameObject _item = Select_RolerContent.transform.Find(id.ToString()).gameObject;
                    _item.transform.GetComponent<Image>().color = Color.white;
                    _item.transform.Find("Image").gameObject.SetActive(false);
                    _item.transform.Find("Text").GetComponent<Text>().text = "";

                    if (GameDataManager.gameParam.isSound)
                    {
                        AudioController.Instance.SoundPlay("Choose", 0.6f);
                    }
                    _item.transform.DOScale(1.1f, 0.15f).OnComplete(() => {
                        _item.transform.DOScale(1, 0.2f);
                    });

                    string nSelect = GameDataManager.gameParam.RolerConfig;
                    nSelect = nSelect.Remove(id, 1);
                    nSelect = nSelect.Insert(id, "1");
                    GameDataManager.gameParam.RolerConfig = nSelect;
                    GameDataManager.Instance.writeData();
                    GameManager.get.CheckAchievements();
                }
                break;
            default:
                break;
        }
    }

    public void Click_SelectTapPlay()
    {
        Click_Play();
    }

    /// <summary>
    /// With no tween time the label is set directly. Otherwise the label's current text is parsed
    /// as the start value and counted toward curSuger. SetUpdate(true) runs the count on unscaled
    /// time, so it still animates while the game's timeScale is 0. Example: the label shows "200",
    /// curSuger is 500 and the time is 0.7, so the label counts up to 500 over 0.7 s.
    /// </summary>
    void updateSugerInSugerInfo(float TweenTime = 0)
    {
        if (TweenTime <= 0)
        {
            Select_SugerInfoPanel.transform.Find("Text").GetComponent<Text>().text = GameDataManager.gameParam.curSuger.ToString();
        }
        else
        {
            // int.Parse throws when the label does not hold a plain integer, so an instant update
            // must have set the label before any animated one.
            int _nSuger = int.Parse(Select_SugerInfoPanel.transform.Find("Text").GetComponent<Text>().text);
            DOTween.To(() => {
                return _nSuger;
            }, x => {
                _nSuger = x;
            }, GameDataManager.gameParam.curSuger, TweenTime).SetUpdate(true).OnUpdate(() => {
                Select_SugerInfoPanel.transform.Find("Text").GetComponent<Text>().text = _nSuger.ToString();
            });
        }
    }

    /// <summary>
    /// Same logic as updateSugerInSugerInfo, but for the map selector's label, which Click_Play
    /// fills before any purchase can animate it.
    /// </summary>
    void updateSugerInSceneInfo(float TweenTime = 0)
    {
        if (TweenTime <= 0)
        {
            MapSelectPanel.transform.Find("SugerPanel").Find("Text").transform.GetComponent<Text>().text = GameDataManager.gameParam.curSuger.ToString();
        }
        else
        {
            int _nSuger = int.Parse(MapSelectPanel.transform.Find("SugerPanel").Find("Text").transform.GetComponent<Text>().text);
            DOTween.To(() => {
                return _nSuger;
            }, x => {
                _nSuger = x;
            }, GameDataManager.gameParam.curSuger, TweenTime).SetUpdate(true).OnUpdate(() => {
                MapSelectPanel.transform.Find("SugerPanel").Find("Text").transform.GetComponent<Text>().text = _nSuger.ToString();
            });
        }
    }

    /// <summary>
    /// Used when a candy unlock fails. On iOS and Google it calls BuySuger, which flips the
    /// carousel to whichever side is not showing. Other builds only hear the fail sound.
    /// </summary>
    void NeedSuger()
    {
        if (GameDataManager.gameParam.isSound)
        {
            AudioController.Instance.SoundPlay("Notfication_Fail");
        }
        switch (GameManager.get.curVersionType)
        {
            case GameManager.VersionType.Ios:
                BuySuger();
                break;
            case GameManager.VersionType.Google:
                BuySuger();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The shop toggle works on iOS, Google and PC. Taptap and Amazon builds ignore the tap.
    /// </summary>
    public void Click_BuySuger()
    {
        playClickSound();
        switch (GameManager.get.curVersionType)
        {
            case GameManager.VersionType.Ios:
                BuySuger();
                break;
            case GameManager.VersionType.Google:
                BuySuger();
                break;
            //ios、google版本需要开启內购
            case GameManager.VersionType.PC:
                BuySuger();
                break;
            case GameManager.VersionType.Taptap:
                break;
            //Taptap版本无內购
            case GameManager.VersionType.Amazon:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Toggles between the character list and the candy shop by sliding both contents 800 units.
    /// The flag and the shop sprite flip only when the slide completes, so a call made during the
    /// 0.5 s slide still sees the previous state.
    /// </summary>
    void BuySuger()
    {
        if (_isShowBuy == false)
        {
            Select_BuySugerContent.transform.GetComponent<RectTransform>().DOAnchorPosX(0, 0.5f);
            Select_RolerContent.transform.GetComponent<RectTransform>().DOAnchorPosX(-800, 0.5f).OnComplete(() =>
            {
                _isShowBuy = true;
                SugerBugButton.GetComponent<Image>().sprite = Suger_N;
            });
        }
        else
        {
            Select_BuySugerContent.transform.GetComponent<RectTransform>().DOAnchorPosX(800, 0.5f);
            Select_RolerContent.transform.GetComponent<RectTransform>().DOAnchorPosX(0, 0.5f).OnComplete(() =>
            {
                _isShowBuy = false;
                SugerBugButton.GetComponent<Image>().sprite = Suger_Y;
            });
        }
    }

    /// <summary>
    /// Buys the 300-candy pack. Shop input is switched off while the store works and turned back on
    /// by purchaseR or by the inactive-product branch. When billing is not working, only a message
    /// is shown and input is never disabled.
    /// </summary>
    public void Click_Buy_A()
    {
        playClickSound();
        string childProductIdentifier = "candy_300";
        if (BillingServerManager.Instance.IsWorking)
        {
            Select_BuySugerContent.GetComponent<CanvasGroup>().blocksRaycasts = false;
            if (BillingServerManager.Instance.IsProductActive(childProductIdentifier))
            {
                // purchaseR is registered just before each purchase request.
                BillingServerManager.Instance.AddPurchaseResulCalFun(purchaseR);
                BillingServerManager.Instance.Buy(childProductIdentifier);
            }
            else
            {
                MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_Inapp_Busy"], "OK");
                Select_BuySugerContent.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
        }
        else
        {
            MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_connect_Failed"], "OK");
        }
    }

    /// <summary>
    /// Same flow as Click_Buy_A for the 900-candy pack.
    /// </summary>
    public void Click_Buy_B()
    {
        playClickSound();
        string childProductIdentifier = "candy_900";
        if (BillingServerManager.Instance.IsWorking)
        {
            Select_BuySugerContent.GetComponent<CanvasGroup>().blocksRaycasts = false;
            if (BillingServerManager.Instance.IsProductActive(childProductIdentifier))
            {
                BillingServerManager.Instance.AddPurchaseResulCalFun(purchaseR);
                BillingServerManager.Instance.Buy(childProductIdentifier);
            }
            else
            {
                MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_Inapp_Busy"], "OK");
                Select_BuySugerContent.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
        }
        else
        {
            MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_connect_Failed"], "OK");
        }
    }

    /// <summary>
    /// Same flow as Click_Buy_A for the 3000-candy pack.
    /// </summary>
    public void Click_Buy_C()
    {
        playClickSound();
        string childProductIdentifier = "candy_3000";
        if (BillingServerManager.Instance.IsWorking)
        {
            Select_BuySugerContent.GetComponent<CanvasGroup>().blocksRaycasts = false;
            if (BillingServerManager.Instance.IsProductActive(childProductIdentifier))
            {
                BillingServerManager.Instance.AddPurchaseResulCalFun(purchaseR);
                BillingServerManager.Instance.Buy(childProductIdentifier);
            }
            else
            {
                MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_Inapp_Busy"], "OK");
                Select_BuySugerContent.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
        }
        else
        {
            MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_connect_Failed"], "OK");
        }
    }

    /// <summary>
    /// Clears the achievement badge, then shows achievements on iOS and Google builds. Only the
    /// Google build disables the button while this runs. It is re-enabled by a MUtils.DoBeforeTime
    /// callback (value 2.0) after showing, or by initGCR after a connection attempt. Other builds
    /// only clear the badge and play the sound.
    /// </summary>
    public void Click_AchievementsButton()
    {
        GameDataManager.gameParam.hasNewAchievement = false;
        RankButton.transform.Find("Mark").gameObject.SetActive(GameDataManager.gameParam.hasNewAchievement);
        RankButton.transform.GetComponent<Button>().interactable = GameManager.get.curVersionType != GameManager.VersionType.Google;
        playClickSound();
        switch (GameManager.get.curVersionType)
        {
            case GameManager.VersionType.Ios:
                if (GameServerManager.Instance.IsWorking)
                {
                    GameServerManager.Instance.ShowAchievements();
                }
                else
                {
                    MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_connect_Failed"], "OK");
                }
                break;
            case GameManager.VersionType.Google:
                if (GameServerManager.Instance.IsWorking)
                {
                    GameServerManager.Instance.ShowAchievements();
                    MUtils.Instance.DoBeforeTime(MUtils.DefTag, 2.0f, (a, b) =>
                    {
                        RankButton.transform.GetComponent<Button>().interactable = true;
                    });
                }
                else
                {
                    // Without a connection, the Google build asks the game server to connect and
                    // handles the result in initGCR.
                    GameServerManager.Instance.OpenServer(initGCR);
                }
                break;
            //ios、google版本需要开启排行榜
            case GameManager.VersionType.PC:
                break;
            case GameManager.VersionType.Taptap:
                break;
            //Taptap版本無排行榜
            case GameManager.VersionType.Amazon:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Fills the privacy panel with localized text and shows it. The click sound is skipped while
    /// isAccept is false, which is the case when ShowPanel opens this automatically. "EN" uses size
    /// 80 text with spacing 1; other languages use size 60 with spacing 1.5.
    /// </summary>
    public void Click_SafeButton()
    {
        if (GameDataManager.gameParam.isAccept == true)
        {
            playClickSound();
        }
        SafePanel.transform.Find("Title").GetComponent<Text>().text = TextDataManager.Instance.TextDict["PrivacyPanel_Title"];
        SafePanel.transform.Find("Content").GetComponent<Text>().text = TextDataManager.Instance.TextDict["PrivacyPanel_Content"];
        if (GameDataManager.gameParam.language == "EN")
        {
            SafePanel.transform.Find("Content").GetComponent<Text>().lineSpacing = 1f;
            SafePanel.transform.Find("Content").GetComponent<Text>().fontSize = 80;
        }
        else
        {
            SafePanel.transform.Find("Content").GetComponent<Text>().lineSpacing = 1.5f;
            SafePanel.transform.Find("Content").GetComponent<Text>().fontSize = 60;
        }
        SafePanel.transform.Find("Button").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["PrivacyPanel_Button"];
        SafePanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Opens the privacy policy page through Application.OpenURL, which hands the address to the
    /// platform.
    /// </summary>
    public void Click_SafeUrl()
    {
        Application.OpenURL("https://studio.example/privacy-policy.html");
    }

    /// <summary>
    /// The first acceptance turns sound on, undoing the mute ShowPanel applied, so the click plays
    /// immediately. Later taps leave isSound as it is.
    /// </summary>
    public void Click_Accept()
    {
        if (GameDataManager.gameParam.isAccept == false)
        {
            GameDataManager.gameParam.isSound = true;
        }
        playClickSound();
        GameDataManager.gameParam.isAccept = true;
        GameDataManager.Instance.writeData();
        SafePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The slider and quality text are refreshed on every tap before the open or close toggle. If
    /// the slider's change event reaches ChangeQuality, the inactive-panel guard or the equal value
    /// keeps it from writing. The remove-ads button is only ever activated here, never hidden.
    /// </summary>
    public void Click_SetupButton()
    {
        GameDataManager.gameParam.hasNewConfig = false;
        SetupButton.transform.Find("Mark").gameObject.SetActive(false);
        SetupPanel.transform.Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["SetupPanel_Tap"];
        SetupPanel.transform.Find("Panel").Find("Quality").Find("Slider").GetComponent<Slider>().value = GameDataManager.gameParam.GraphicQuality;
        UpdateQuality();
        playClickSound();
        _isShowSetup = !_isShowSetup;
        if (_isShowSetup == true)
        {
            if (GameDataManager.gameParam.isShowAds)
            {
                RemoveAdsButton.SetActive(true);
            }
            SetupPanel.GetComponent<CanvasGroup>().alpha = 0;
            SetupPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
            SetupPanel.SetActive(true);
            SetupPanel.GetComponent<CanvasGroup>().DOFade(1, 0.4f);
        }
        else
        {
            // Closing kills any running fade, snaps alpha to 1 and blocks input before the 0.2 s
            // fade-out. The panel is deactivated only in its completion.
            SetupPanel.GetComponent<CanvasGroup>().DOKill();
            SetupPanel.GetComponent<CanvasGroup>().alpha = 1;
            SetupPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
            SetupPanel.GetComponent<CanvasGroup>().DOFade(0, 0.2f).OnComplete(() => {
                SetupPanel.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Opens the joystick picker with the toggle matching joystickType 0 to 3 switched on. Any
    /// other stored value leaves all four off. isJoyOpen is set after the toggles are assigned.
    /// </summary>
    public void Click_Joystick()
    {
        playClickSound();
        //打开摇杆设置界面
        print("Show Joystick Setup." + GameDataManager.gameParam.joystickType);
        JoySelect_A.isOn = (GameDataManager.gameParam.joystickType == 0) ? true : false;
        JoySelect_B.isOn = (GameDataManager.gameParam.joystickType == 1) ? true : false;
        JoySelect_C.isOn = (GameDataManager.gameParam.joystickType == 2) ? true : false;
        JoySelect_D.isOn = (GameDataManager.gameParam.joystickType == 3) ? true : false;
        isJoyOpen = true;
        JoySelectPanel.GetComponent<CanvasGroup>().alpha = 0;
        JoySelectPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
        JoySelectPanel.SetActive(true);
        JoySelectPanel.GetComponent<CanvasGroup>().DOFade(1, 0.4f);
    }

    /// <summary>
    /// Toggle callback for type 0. The event also fires on deselection, which isSelect filters out,
    /// and calls made while the picker is closed are ignored.
    /// </summary>
    public void Click_Joystick_A(bool isSelect)
    {
        if (isJoyOpen == false)
        {
            return;
        }
        if (isSelect)
        {
            GameDataManager.gameParam.joystickType = 0;
            CloseAndSave_Joystick();
        }
    }
    /// <summary>
    /// Same as Click_Joystick_A for type 1.
    /// </summary>
    public void Click_Joystick_B(bool isSelect)
    {
        if (isJoyOpen == false)
        {
            return;
        }
        if (isSelect)
        {
            GameDataManager.gameParam.joystickType = 1;
            CloseAndSave_Joystick();
        }
    }
    /// <summary>
    /// Same as Click_Joystick_A for type 2.
    /// </summary>
    public void Click_Joystick_C(bool isSelect)
    {
        if (isJoyOpen == false)
        {
            return;
        }
        if (isSelect)
        {
            GameDataManager.gameParam.joystickType = 2;
            CloseAndSave_Joystick();
        }
    }
    /// <summary>
    /// Same as Click_Joystick_A for type 3.
    /// </summary>
    public void Click_Joystick_D(bool isSelect)
    {
        if (isJoyOpen == false)
        {
            return;
        }
        if (isSelect)
        {
            GameDataManager.gameParam.joystickType = 3;
            CloseAndSave_Joystick();
        }
    }
    /// <summary>
    /// Clears isJoyOpen first, so deselect events from the other toggles in the same change are
    /// ignored. It then marks the type as changed, saves, and closes the picker in a
    /// MUtils.DoBeforeTime callback (value 0.2) with a 0.2 s fade.
    /// </summary>
    void CloseAndSave_Joystick()
    {
        playClickSound();
        isJoyOpen = false;
        GameDataManager.gameParam.isChangedJoystickType = true;
        GameDataManager.Instance.writeData();
        MUtils.Instance.DoBeforeTime(MUtils.DefTag, 0.2f, (a, b) => {
            JoySelectPanel.GetComponent<CanvasGroup>().DOKill();
            JoySelectPanel.GetComponent<CanvasGroup>().alpha = 1;
            JoySelectPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
            JoySelectPanel.GetComponent<CanvasGroup>().DOFade(0, 0.2f).OnComplete(() => {
                JoySelectPanel.SetActive(false);
            });
        });
    }

    /// <summary>
    /// Flipping isMusic also sets background music volume: 0.5 for both arguments when on, 0 for
    /// both when off.
    /// </summary>
    public void Click_MusicButton()
    {
        playClickSound();
        GameDataManager.gameParam.isMusic = !GameDataManager.gameParam.isMusic;
        if (GameDataManager.gameParam.isMusic)
        {
            AudioController.Instance.BGMSetVolume(0.5f, 0.5f);
        }
        else
        {
            AudioController.Instance.BGMSetVolume(0, 0);
        }
        MusicButton.GetComponent<Image>().sprite = (GameDataManager.gameParam.isMusic == true) ? Music_Y : Music_N;
        GameDataManager.Instance.writeData();
    }

    /// <summary>
    /// The flag flips before playClickSound, so the click is heard only when sound is being turned
    /// on.
    /// </summary>
    public void Click_SoundButton()
    {
        GameDataManager.gameParam.isSound = !GameDataManager.gameParam.isSound;
        playClickSound();
        SoundButton.GetComponent<Image>().sprite = (GameDataManager.gameParam.isSound == true) ? Sound_Y : Sound_N;
        GameDataManager.Instance.writeData();
    }

    public void Click_StaffButton()
    {
        playClickSound();
        StaffPanel.gameObject.SetActive(true);
    }

    public void Click_StaffPanel()
    {
        playClickSound();
        StaffPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Taptap, PC and Amazon builds do nothing. iOS and every other build disable both ad buttons
    /// and buy "removeads_01" when the product is active, otherwise they try a restore. The buttons
    /// are re-enabled from isShowAds by the callbacks, or straight away when billing is not
    /// working.
    /// </summary>
    public void Click_RemoveAds()
    {
        playClickSound();
        switch (GameManager.get.curVersionType)
        {
            case GameManager.VersionType.Taptap:
            case GameManager.VersionType.PC:
            case GameManager.VersionType.Amazon:
                break;
            case GameManager.VersionType.Ios:
            default:
                RebuyButton.gameObject.GetComponent<Button>().interactable = false;
                RemoveAdsButton.gameObject.GetComponent<Button>().interactable = false;
                if (BillingServerManager.Instance.IsWorking)
                {
                    if (BillingServerManager.Instance.IsProductActive("removeads_01"))
                    {
                        BillingServerManager.Instance.AddPurchaseResulCalFun(purchaseR);
                        BillingServerManager.Instance.Buy("removeads_01");
                    }
                    else
                    {
                        BillingServerManager.Instance.AddRestoreResulCalFun(restoreR);
                        BillingServerManager.Instance.RestorePurchases("removeads_01");
                    }
                }
                else
                {
                    MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_connect_Failed"], "OK");
                    RebuyButton.gameObject.GetComponent<Button>().interactable = (GameDataManager.gameParam.isShowAds) ? true : false;
                    RemoveAdsButton.gameObject.GetComponent<Button>().interactable = (GameDataManager.gameParam.isShowAds) ? true : false;
                }
                break;
        }
    }

    /// <summary>
    /// Same build routing as Click_RemoveAds, but it always requests a restore of "removeads_01"
    /// and hands the result to restoreR.
    /// </summary>
    public void Click_Restore()
    {
        playClickSound();
        switch (GameManager.get.curVersionType)
        {
            case GameManager.VersionType.Taptap:
            case GameManager.VersionType.PC:
            case GameManager.VersionType.Amazon:
                break;
            case GameManager.VersionType.Ios:
            default:
                RebuyButton.gameObject.GetComponent<Button>().interactable = false;
                RemoveAdsButton.gameObject.GetComponent<Button>().interactable = false;
                if (BillingServerManager.Instance.IsWorking)
                {
                    BillingServerManager.Instance.AddRestoreResulCalFun(restoreR);
                    BillingServerManager.Instance.RestorePurchases("removeads_01");
                }
                else
                {
                    MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_connect_Failed"], "OK");
                    RebuyButton.gameObject.GetComponent<Button>().interactable = (GameDataManager.gameParam.isShowAds) ? true : false;
                    RemoveAdsButton.gameObject.GetComponent<Button>().interactable = (GameDataManager.gameParam.isShowAds) ? true : false;
                }
                break;
        }
    }

    /// <summary>
    /// Slider callback. float.Equals needs exact values, so only whole 1, 2 or 3 register; a value
    /// such as 1.5 changes nothing. It saves and rebuilds the sea only when the level actually
    /// changes, and is ignored while SetupPanel is inactive.
    /// </summary>
    public void ChangeQuality(float _s)
    {
        if (!SetupPanel.activeSelf)
        {
            return;
        }
        bool _opt = false;
        if (_s.Equals(1) && GameDataManager.gameParam.GraphicQuality != 1)
        {
            GameDataManager.gameParam.GraphicQuality = 1;
            _opt = true;
        }
        if (_s.Equals(2) && GameDataManager.gameParam.GraphicQuality != 2)
        {
            GameDataManager.gameParam.GraphicQuality = 2;
            _opt = true;
        }
        if (_s.Equals(3) && GameDataManager.gameParam.GraphicQuality != 3)
        {
            GameDataManager.gameParam.GraphicQuality = 3;
            _opt = true;
        }
        if (_opt)
        {
            UpdateQuality(true);
            GameDataManager.Instance.writeData();
        }
    }

    /// <summary>
    /// Builds the label from "SetupPanel_Quality" plus the level word. A GraphicQuality outside 1
    /// to 3 leaves the suffix empty. The sea is reinitialised only when ChangeQuality passes true.
    /// </summary>
    void UpdateQuality(bool isRefSea = false)
    {
        string _Q = "";
        if (GameDataManager.gameParam.GraphicQuality == 1)
        {
            _Q = TextDataManager.Instance.TextDict["SetupPanel_LOW"];
        }
        if (GameDataManager.gameParam.GraphicQuality == 2)
        {
            _Q = TextDataManager.Instance.TextDict["SetupPanel_MEDIUM"];
        }
        if (GameDataManager.gameParam.GraphicQuality == 3)
        {
            _Q = TextDataManager.Instance.TextDict["SetupPanel_HIGH"];
        }
        SetupPanel.transform.Find("Panel").Find("Quality").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["SetupPanel_Quality"] + _Q;
        if (isRefSea)
        {
            BGManager.get.InitSea(true);
        }
    }

    /// <summary>
    /// Claims the timed gift. Candy is added, and the countdown restarts from the current time with
    /// giftTime 0, both saved at once. The reward panel appears later in a MUtils.DoBeforeTime
    /// callback (value 3). _isOpened pauses polling until Click_CloseGift's fade finishes.
    /// </summary>
    public void Click_Gift()
    {
        _isOpened = true;
        GiftPanel.transform.Find("Text_Title").GetComponent<Text>().text = "";
        GiftPanel.transform.Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["SugarPanel_Tap"];
        playClickSound();
        GiftButton.transform.DOKill();
        GiftButton.transform.rotation = Quaternion.identity;
        GiftButton.GetComponent<Button>().interactable = false;
        V2Panel.GetComponent<Image>().raycastTarget = true;
        GameManager.get.GetGift();
        // Random.Range with ints excludes the upper bound, so _rint is 0 to 99. Only 99 gives 100
        // candy (1 in 100). 81 to 98 give 80 (18 in 100), and 0 to 80 give 50 (81 in 100).
        int _rint = UnityEngine.Random.Range(0, 100);
        int _sg = 50;
        if (_rint > 98)
        {
            _sg = 100;
        }
        else if (_rint > 80)
        {
            _sg = 80;
        }
        GiftPanel.transform.Find("SugerImage").gameObject.SetActive(true);
        GiftPanel.transform.Find("RolerImage").gameObject.SetActive(false);
        GiftPanel.transform.Find("ItemSparkleYellow").transform.localScale = Vector3.one * 0.7f;
        GiftPanel.transform.Find("SugerImage").Find("Text").GetComponent<Text>().text = "+" + _sg.ToString();
        GameDataManager.gameParam.curSuger += _sg;
        MUtils.Instance.DoBeforeTime(MUtils.DefTag, 3, (a, b) =>
        {
            V2Panel.GetComponent<Image>().DOFade(0.6f, 0.4f);
            GiftPanel.GetComponent<Image>().raycastTarget = true;
            GiftPanel.SetActive(true);
            if (GameDataManager.gameParam.isSound)
            {
                AudioController.Instance.SoundPlay("VFX_GiftBoxOpen", 0.6f);
            }
        });
        GameDataManager.gameParam.giftTime = 0;
        // Stored with the current culture's DateTime format and read back by DateTime.Parse in
        // RefGiftTime, which also uses the current culture.
        GameDataManager.gameParam.curGiftTime = DateTime.Now.ToString();
        GameDataManager.Instance.writeData();
    }

    /// <summary>
    /// Hides the gift panel and its input blockers. After the character gift, it slides the gift
    /// button in and selects character 24. The button stays non-interactable until RefGiftTime runs
    /// after the dimmer fades out, and that also resumes polling.
    /// </summary>
    public void Click_CloseGift()
    {
        GiftButton.GetComponent<Button>().interactable = false;
        V2Panel.GetComponent<Image>().raycastTarget = false;
        GiftPanel.GetComponent<Image>().raycastTarget = false;
        GiftPanel.SetActive(false);
        if (_isInRolerGift)
        {
            _isInRolerGift = false;
            GiftButton.GetComponent<RectTransform>().DOAnchorPosY(-65, 0.5f).SetEase(Ease.OutBack).SetDelay(0.4f);
            GameDataManager.gameParam.curRoler = 24;
            GameManager.get.ChangeRoler(true);
            if (GameDataManager.gameParam.isSound)
            {
                AudioController.Instance.SoundPlay("Choose", 0.7f);
            }
        }
        V2Panel.GetComponent<Image>().DOKill();
        V2Panel.GetComponent<Image>().DOFade(0, 0.2f).OnComplete(() => {
            RefGiftTime();
            _isOpened = false;
        });
    }

    /// <summary>
    /// Recomputes elapsed seconds since the last claim while the gift is not ready. It shows the
    /// remaining time as mm:ss and saves now and then. Once ready, it enables the gift button and
    /// starts an endless wobble. The interactable check keeps the wobble from restarting every
    /// second.
    /// </summary>
    void RefGiftTime()
    {
        if (GameDataManager.gameParam.giftTime < GameManager.get.DefGiftTime)
        {
            GiftButton.transform.rotation = Quaternion.identity;
            // The text "null" means no gift has ever been claimed, so the gift is ready at once.
            if (GameDataManager.gameParam.curGiftTime == "null")
            {
                GameDataManager.gameParam.giftTime = GameManager.get.DefGiftTime;
            }
            else
            {
                GameDataManager.gameParam.giftTime = Convert.ToInt32(DateTime.Now.Subtract(DateTime.Parse(GameDataManager.gameParam.curGiftTime)).TotalSeconds);
            }
            // A negative elapsed time, such as after the device clock moves back, is clamped to 0,
            // which restarts the full countdown.
            if (GameDataManager.gameParam.giftTime < 0)
            {
                GameDataManager.gameParam.giftTime = 0;
            }

            if (GameDataManager.gameParam.giftTime < GameManager.get.DefGiftTime)
            {
                GiftButton.GetComponent<Button>().interactable = false;
                // Example: with DefGiftTime 600 and giftTime 125, _sec is 475, which shows as
                // "07:55". Minutes are padded only up to two digits, so 100 or more minutes show
                // three.
                int _sec = Mathf.FloorToInt(GameManager.get.DefGiftTime - GameDataManager.gameParam.giftTime);
                string _min = (_sec / 60).ToString();
                if (_min.Length < 2)
                {
                    _min = "0" + _min;
                }
                string _s = (_sec % 60).ToString();
                if (_s.Length < 2)
                {
                    _s = "0" + _s;
                }
                GiftButton.transform.Find("Text").GetComponent<Text>().text = _min + ":" + _s;
            }

            // This saves when elapsed seconds are a multiple of 30, roughly every 30 s at the
            // once-per-second polling rate. A slow frame can skip a multiple.
            if (GameDataManager.gameParam.giftTime % 30 == 0)
            {
                GameDataManager.Instance.writeData();
            }
        }
        if (GameDataManager.gameParam.giftTime >= GameManager.get.DefGiftTime && GiftButton.GetComponent<Button>().interactable == false)
        {
            GameDataManager.Instance.writeData();
            GiftButton.transform.rotation = Quaternion.identity;
            GiftButton.transform.Find("Text").GetComponent<Text>().text = "";
            GiftButton.GetComponent<Button>().interactable = true;
            GiftButton.GetComponent<RectTransform>().DOPunchRotation(new Vector3(0, 0, 4), 0.5f).SetDelay(0.5f).SetLoops(-1, LoopType.Yoyo);
        }
    }

    /// <summary>
    /// Map button handler. Button index 0 maps to scene slot 1, 1 to 0, and 2 to 2; any other index
    /// falls to slot 0. curSenceIndex stores the button index, not the slot. An unlocked slot
    /// starts play. A locked one is bought when candy covers the price, otherwise NeedSuger runs.
    /// </summary>
    public void Click_Level(int index)
    {
        int _s = 0;
        if (index == 0)
        {
            _s = 1;
        }
        if (index == 1)
        {
            _s = 0;
        }
        if (index == 2)
        {
            _s = 2;
        }
        if (GameDataManager.gameParam.SceneConfig[_s] == '1')
        {
            // Taps are ignored while the map selector is still fading in or out, which keeps a
            // second tap from starting play twice.
            if (MapSelectPanel.transform.GetComponent<CanvasGroup>().alpha < 0.5f)
            {
                return;
            }
            if (GameDataManager.gameParam.isSound)
            {
                AudioController.Instance.SoundPlay("Button", 0.6f);
            }
            MapSelectPanel.transform.Find("ButtonView").transform.Find(_s.ToString()).transform.Find("VFX_Ring").gameObject.SetActive(true);
            MapSelectPanel.transform.GetComponent<CanvasGroup>().DOKill();
            // The scene index is set and play requested only after the map selector fades out. The
            // cover then fades and is popped from UIManager.
            MapSelectPanel.transform.GetComponent<CanvasGroup>().DOFade(0, 0.4f).OnComplete(() => {
                GameDataManager.gameParam.curSenceIndex = index;
                GameManager.get.Click_COVER_PLAY();
                GetComponent<CanvasGroup>().blocksRaycasts = false;
                GetComponent<CanvasGroup>().DOFade(0, 0.4f).OnComplete(OnClosePanel);
            });
        }
        else if (GameDataManager.gameParam.curSuger >= int.Parse(GameManager.get.ALLSceneUnlockParam[_s][1]))
        {
            // Example: with curSuger 900 and slot price 600, 300 remains. The counter animates
            // over 0.5 s, the flag in SceneConfig is set, and updateScene restyles the buttons.
            GameDataManager.gameParam.curSuger -= int.Parse(GameManager.get.ALLSceneUnlockParam[_s][1]);
            updateSugerInSceneInfo(0.5f);

            GameObject _item = MapSelectPanel.transform.Find("ButtonView").transform.Find(_s.ToString()).gameObject;
            _item.transform.GetComponent<Image>().color = Color.white;
            _item.transform.Find("Text").gameObject.SetActive(false);
            _item.transform.Find("Tip").gameObject.SetActive(false);
            _item.transform.Find("Image").gameObject.SetActive(false);

            if (GameDataManager.gameParam.isSound)
            {
                AudioController.Instance.SoundPlay("Choose", 0.6f);
            }
            _item.transform.DOKill();
            _item.transform.DOScale(1.1f, 0.15f).OnComplete(() => {
                _item.transform.DOScale(1, 0.2f);
            });
            string nSelect = GameDataManager.gameParam.SceneConfig;
            nSelect = nSelect.Remove(_s, 1);
            nSelect = nSelect.Insert(_s, "1");
            GameDataManager.gameParam.SceneConfig = nSelect;
            GameDataManager.Instance.writeData();
            GameManager.get.CheckAchievements();
            updateScene();
            // The ring is switched on after updateScene, because that refresh turns every ring
            // off.
            _item.transform.Find("VFX_Ring").gameObject.SetActive(true);
        }
        else
        {
            NeedSuger();
        }
    }

    /// <summary>
    /// Closes the map selector, ignoring taps during a fade, the same way Click_Level does. The
    /// panel is deactivated only after its 0.4 s fade-out.
    /// </summary>
    public void Click_CloseLevel()
    {
        if (MapSelectPanel.transform.GetComponent<CanvasGroup>().alpha < 0.5f)
        {
            return;
        }
        if (GameDataManager.gameParam.isSound)
        {
            AudioController.Instance.SoundPlay("Button", 0.6f);
        }
        MapSelectPanel.transform.GetComponent<CanvasGroup>().DOKill();
        MapSelectPanel.transform.GetComponent<CanvasGroup>().DOFade(0, 0.4f).OnComplete(() => {
            MapSelectPanel.SetActive(false);
        });
    }
}
