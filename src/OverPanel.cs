/*
 * Shows the game-over screen. On entry it adds the run's distance and sugar to the shared
 * GameDataManager.gameParam state, logs a start event and submits new bests to the leaderboards.
 * It then fades in and chains tweens that count the sugar up, may offer a reward gift and finally
 * reveal a tap prompt. The _isCanTap and _isAdsTap flags gate the buttons, so play, home and
 * select act only after the prompt appears, and the reward ad can be requested at most once per
 * showing. Clicked_Change fades the panel out, runs the chosen action and pops the panel through
 * UIManager. Separate handlers open leaderboards, ask for a store review and share a screenshot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static SOLDANO.Unity.SOLDANO;
using SA.CrossPlatform.Social;
using SA.CrossPlatform.UI;

/// <summary>
/// UIManager drives this panel through the BasePanel hooks onEnter, onPause, onResume and onExit,
/// and these toggle raycast blocking on the cached CanvasGroup.
/// </summary>
public class OverPanel : BasePanel
{
    /// <summary>
    /// Indexed by gameParam.curRoler when the share image is built, so it needs a sprite for every
    /// roler index in use.
    /// </summary>
    public Sprite[] ShowRolerArr;
    /// <summary>
    /// Indexed by MapManager.get.BgIndex when the share image is built.
    /// </summary>
    public Sprite[] ShowCubeArr;

    /// <summary>
    /// Cached in Start. Until then the lifecycle hooks skip their blocksRaycasts changes.
    /// </summary>
    private CanvasGroup canvasG;

    public GameObject TipText;
    public GameObject PlusImage;
    public GameObject RolerButton;
    public GameObject RolerButton_NewMark;
    public GameObject RankButton;
    public GameObject HomeButton;
    public GameObject StarButton;
    public GameObject ShareButton;
    public Text ScoreText;
    public Text BestText;
    public Text SugerText;
    public Text PlusText;
    public GameObject MediaPanel;
    public GameObject MediaBasePanel;
    public GameObject MediaText;
    public Text MediaTitle;
    public Text MediaOK;
    public Text MediaCancel;
    public GameObject MediaImageA;
    public GameObject MediaImageB;
    public ParticleSystem WinStar;

    /// <summary>
    /// Becomes true only when ShowCloseTip's first fade completes. Clicked_Change ignores taps
    /// until then and clears it, so a second tap during the fade-out does nothing.
    /// </summary>
    bool _isCanTap = false;
    /// <summary>
    /// Set on each showing and cleared on the first OK or Cancel, so ShowAd_Reward is requested at
    /// most once per showing.
    /// </summary>
    bool _isAdsTap = false;

    // Use this for initialization
    void Start()
    {
        // If onEnter runs before Start, ShowPanel still runs, but its blocksRaycasts step is
        // skipped because this field is still null.
        if (canvasG == null)
        {
            canvasG = GetComponent<CanvasGroup>();
        }
    }

    //返回
    public void OnClosePanel()
    {
        UIManager.Instance.popPanel();
    }

    //进入
    public void OnPushPanel(string type)
    {
        // Enum.Parse is case-sensitive here and throws ArgumentException for a name that is not a
        // UIPanelType member.
        UIPanelType panelType = (UIPanelType)Enum.Parse(typeof(UIPanelType), type);
        UIManager.Instance.pushPanel(panelType);
    }

    //暂停显示
    public override void onPause()
    {
        if (canvasG == null)
        {
            return;
        }
        // The panel stays visible, but clicks pass through while another panel sits on top.
        canvasG.blocksRaycasts = false;
    }

    //直接返回
    public override void onExit()
    {
        if (canvasG == null)
        {
            return;
        }
        canvasG.blocksRaycasts = false;
        // Unlike onPause, exit also deactivates the GameObject. ShowPanel activates it again on
        // the next onEnter.
        this.gameObject.SetActive(false);
    }

    //重新显示
    public override void onResume()
    {
        if (canvasG == null)
        {
            return;
        }
        canvasG.blocksRaycasts = true;
    }

    //进入界面
    public override void onEnter()
    {
        // ShowPanel runs before the null check, so the content is refreshed even when the
        // CanvasGroup is not cached yet.
        ShowPanel();
        if (canvasG == null)
        {
            return;
        }
        canvasG.blocksRaycasts = true;
    }

    private void Update()
    {
    }

    void ShowPanel()
    {
        // Resets both gates: the main buttons stay locked until ShowCloseTip finishes, while the
        // reward OK button is armed for this showing.
        _isCanTap = false;
        _isAdsTap = true;
        this.gameObject.SetActive(true);
        MediaPanel.SetActive(false);
        MediaText.SetActive(false);
        // Restores the closed gift image at normal scale, because an earlier reward opening leaves
        // MediaImageB shown and MediaImageA scaled to 1.1.
        MediaImageA.SetActive(true);
        MediaImageB.SetActive(false);

        MediaImageA.transform.localScale = Vector3.one;

        // RewardAdOver fades MediaBasePanel to 0, so its alpha is restored here. MediaPanel starts
        // transparent so that ShowRAD can fade it in.
        MediaBasePanel.GetComponent<CanvasGroup>().alpha = 1f;
        MediaPanel.GetComponent<CanvasGroup>().alpha = 0f;

        // Each lookup throws KeyNotFoundException if the loaded language file lacks the key,
        // including when no file was found.
        TipText.GetComponent<Text>().text = TextDataManager.Instance.TextDict["OverPanel_Tap"];
        MediaTitle.GetComponent<Text>().text = TextDataManager.Instance.TextDict["OverPanel_Gift_Title"];
        MediaOK.GetComponent<Text>().text = TextDataManager.Instance.TextDict["OverPanel_Gift_Open"];
        MediaCancel.GetComponent<Text>().text = TextDataManager.Instance.TextDict["OverPanel_Gift_Quit"];
        // The same language check sets larger line spacing and smaller font sizes for the gift
        // dialog: 50 instead of 55 for the title and 50 instead of 74 for the buttons.
        if (MUtils.Instance.isLanguageBig5(GameDataManager.gameParam.language))
        {
            MediaTitle.GetComponent<Text>().lineSpacing = 1.5f;
        }
        else
        {
            MediaTitle.GetComponent<Text>().lineSpacing = 1.2f;
        }
        MediaTitle.GetComponent<Text>().fontSize = MUtils.Instance.isLanguageBig5(GameDataManager.gameParam.language) ? 50 : 55;
        MediaOK.GetComponent<Text>().fontSize = MUtils.Instance.isLanguageBig5(GameDataManager.gameParam.language) ? 50 : 74;
        MediaCancel.GetComponent<Text>().fontSize = MUtils.Instance.isLanguageBig5(GameDataManager.gameParam.language) ? 50 : 74;

        // The tip text and the plus badge start fully transparent, and later tweens fade them in.
        TipText.GetComponent<Text>().color = new Color(1, 1, 1, 0);

        RolerButton_NewMark.SetActive(false);

        PlusImage.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        PlusText.color = new Color(1, 1, 1, 0);
        // Scene index 1 and 0 each keep their own counter and event name, and any other index logs
        // nothing. Replaying through Clicked_Change increments the same counter again.
        if (GameDataManager.gameParam.curSenceIndex == 1)
        {
            GameDataManager.gameParam.count_1 += 1;
            Dictionary<string, string> newParams = new Dictionary<string, string>();
            newParams.Add("count_1", GameDataManager.gameParam.count_1.ToString());
            newParams.Add("score_1", GameDataManager.gameParam.curDis.ToString());
            EventTracker.Track("game_start_1", newParams);
        }
        if (GameDataManager.gameParam.curSenceIndex == 0)
        {
            GameDataManager.gameParam.count_2 += 1;
            Dictionary<string, string> newParams = new Dictionary<string, string>();
            newParams.Add("count_2", GameDataManager.gameParam.count_2.ToString());
            newParams.Add("score_2", GameDataManager.gameParam.curDis.ToString());
            EventTracker.Track("game_start_2", newParams);
        }
        ScoreText.text = GameDataManager.gameParam.curDis.ToString();
        // Strict less-than means tying the best does not count. maxDis is updated before
        // submitting, so the submitted value is the new best.
        if (GameDataManager.gameParam.maxDis < GameDataManager.gameParam.curDis)
        {
            GameDataManager.gameParam.maxDis = GameDataManager.gameParam.curDis;
            // The new-best color yoyos forever towards yellow. Clicked_Change calls
            // ScoreText.DOKill to stop it.
            ScoreText.color = new Color(2.35353541f, 0.196078435f, 0.196078435f);
            ScoreText.DOColor(Color.yellow, 2f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            if (GameServerManager.Instance.IsWorking)
            {
                GameServerManager.Instance.SubmitScore("YOUR_LEADERBOARD_ID_DISTANCE", GameDataManager.gameParam.maxDis);
            }
        }
        else
        {
            ScoreText.color = Color.yellow;
        }
        BestText.text = GameDataManager.gameParam.maxDis.ToString();
        // ScoreText's x is chosen by the digit count of the best, not of the score. For example, a
        // best of 120 has 3 characters and gives -281. Five or more digits leave the previous
        // position in place.
        if (BestText.text.Length == 1)
        {
            ScoreText.transform.localPosition = new Vector3(-319, 150, 0);
        }
        if (BestText.text.Length == 2)
        {
            ScoreText.transform.localPosition = new Vector3(-302, 150, 0);
        }
        if (BestText.text.Length == 3)
        {
            ScoreText.transform.localPosition = new Vector3(-281, 150, 0);
        }
        if (BestText.text.Length == 4)
        {
            ScoreText.transform.localPosition = new Vector3(-247, 150, 0);
        }
        // ShareButton sits after the score at 45 units per character plus one. For example, score
        // 57 with ScoreText at -302 gives -302 + 3 * 45 = -167.
        ShareButton.transform.localPosition = new Vector3(ScoreText.transform.localPosition.x + (ScoreText.text.Length + 1) * 45, 219, 0);

        // _nSuger keeps the total from before the run for the count-up tween, while curSuger is
        // raised at once by this run's addSuger.
        int _nSuger = GameDataManager.gameParam.curSuger;
        SugerText.text = _nSuger.ToString();
        GameDataManager.gameParam.curSuger += GameDataManager.gameParam.addSuger;

        // A new sugar best is stored and submitted here, the same way as distance, but without
        // changing the color.
        if (GameDataManager.gameParam.maxSuger < GameDataManager.gameParam.curSuger)
        {
            GameDataManager.gameParam.maxSuger = GameDataManager.gameParam.curSuger;
            if (GameServerManager.Instance.IsWorking)
            {
                GameServerManager.Instance.SubmitScore("YOUR_LEADERBOARD_ID_SUGAR", GameDataManager.gameParam.maxSuger);
            }
        }

        // Unlock and achievement checks run after the totals are updated, and hasNew is read only
        // after them.
        GameManager.get.CheckRolerUnlock();

        GameManager.get.CheckAchievements();
        if (GameDataManager.gameParam.hasNew)
        {
            RolerButton_NewMark.SetActive(true);
        }
        else
        {
            RolerButton_NewMark.SetActive(false);
        }
        // The whole panel fades in over 0.4 s. The ad, the sugar count-up and the choice between
        // the gift offer and the tap prompt all chain from its completion.
        GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().interactable = true;
        GetComponent<CanvasGroup>().DOFade(1f, 0.4f).OnComplete(delegate
        {
            if (GameDataManager.gameParam.isShowAds)
            {
                // Requested when the fade-in ends if ads are on. The sugar animation below starts
                // at the same time and does not wait for it.
                AdServerManager.Instance.ShowAd_Normal();
            }
            if (GameDataManager.gameParam.addSuger > 0)
            {
                PlusText.text = GameDataManager.gameParam.addSuger.ToString();
                // The plus badge moves 37 units right per extra digit of the new total. For
                // example, curSuger 125 gives -234 + 2 * 37 = -160.
                PlusImage.transform.localPosition = new Vector3(-234 + (GameDataManager.gameParam.curSuger.ToString().Length - 1) * 37, -69, 0f);
                PlusImage.GetComponent<Image>().DOFade(0.7f, 0.2f).SetDelay(0.1f).OnComplete(delegate
                {
                    // The fade-out delay grows with the digits of the amount. For example, amount
                    // 25 waits 0.2 + 2 * 0.3 = 0.8 s.
                    PlusImage.GetComponent<Image>().DOFade(0f, 0.2f).SetDelay(0.2f + PlusText.text.Length * 0.3f);
                });
                PlusText.DOFade(0.7f, 0.2f).SetDelay(0.1f).OnComplete(delegate
                {
                    PlusText.DOFade(0f, 0.2f).SetDelay(0.2f + PlusText.text.Length * 0.2f);

                    // Tweens the shown sugar from the old total up to curSuger. SetUpdate(true)
                    // runs it independent of Time.timeScale. For amount 25 it lasts 0.3 + 2 * 0.2
                    // = 0.7 s.
                    DOTween.To(() => _nSuger, x => _nSuger = x, GameDataManager.gameParam.curSuger, 0.3f + PlusText.text.Length * 0.2f).SetUpdate(true).OnUpdate(delegate
                    {
                        SugerText.text = _nSuger.ToString();
                    }).OnComplete(delegate
                    {
                        // After the count-up, a ready reward ad opens the gift offer. Otherwise,
                        // or with ads off, the tap prompt appears directly.
                        if (GameDataManager.gameParam.isShowAds)
                        {
                            if (AdServerManager.Instance.isRewardAdReady())
                            {
                                ShowRAD();
                            }
                            else
                            {
                                ShowCloseTip();
                            }
                        }
                        else
                        {
                            ShowCloseTip();
                        }
                    });
                });
            }
            else
            {
                // With no sugar gained, the count-up is skipped and the same choice is made as
                // soon as the fade-in ends.
                if (GameDataManager.gameParam.isShowAds)
                {
                    if (AdServerManager.Instance.isRewardAdReady())
                    {
                        ShowRAD();
                    }
                    else
                    {
                        ShowCloseTip();
                    }
                }
                else
                {
                    ShowCloseTip();
                }
            }
        });
    }

    void ShowCloseTip()
    {
        // The delay scales with whatever PlusText currently holds, even if no sugar was gained
        // this time. For example, two characters give 0.3 + 2 * 0.3 = 0.9 s.
        TipText.GetComponent<Text>().DOFade(1f, 0.5f).SetDelay(0.3f + PlusText.text.Length * 0.3f).OnComplete(delegate
        {
            TipText.GetComponent<Text>().DOFade(0.6f, 0.6f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            // Taps are enabled only after the first fade. The endless pulse is killed in
            // Clicked_Change.
            _isCanTap = true;
        });
    }

    /// <summary>
    /// 激励广告
    /// </summary>
    void ShowRAD()
    {
        // Alpha is zeroed before activating so the offer does not flash at full opacity before its
        // fade-in. From here, OK leads to RewardAdOver and Cancel leads to the tap prompt.
        MediaPanel.GetComponent<CanvasGroup>().alpha = 0f;
        MediaPanel.SetActive(true);
        MediaPanel.GetComponent<CanvasGroup>().DOFade(1f, 0.2f);
    }
    void HideRAD()
    {
        // Deactivation waits for the 0.1 s fade to finish.
        MediaPanel.GetComponent<CanvasGroup>().DOFade(0f, 0.1f).OnComplete(delegate
        {
            MediaPanel.SetActive(false);
        });
    }

    /// <summary>
    /// 改变状态
    /// </summary>
    /// <param name="type"></param>
    void Clicked_Change(string type)
    {
        // Ignored until the tap prompt is shown. Clearing _isCanTap and interactable blocks repeat
        // clicks during the 0.5 s fade-out.
        if (!_isCanTap)
        {
            return;
        }
        playClickSound();
        _isCanTap = false;

        GetComponent<CanvasGroup>().interactable = false;
        GetComponent<CanvasGroup>().DOFade(0f, 0.5f).OnComplete(delegate {
            // The action runs only after the fade-out. An unknown type string does nothing here,
            // but the panel still closes.
            switch (type)
            {
                case "play":
                    // Replay logs another start event for the scene, with only the counter and no
                    // score field.
                    GameManager.get.Restart();
                    if (GameDataManager.gameParam.curSenceIndex == 1)
                    {
                        GameDataManager.gameParam.count_1 += 1;
                        Dictionary<string, string> newParams = new Dictionary<string, string>();
                        newParams.Add("count_1", GameDataManager.gameParam.count_1.ToString());
                        EventTracker.Track("game_start_1", newParams);
                    }
                    if (GameDataManager.gameParam.curSenceIndex == 0)
                    {
                        GameDataManager.gameParam.count_2 += 1;
                        Dictionary<string, string> newParams = new Dictionary<string, string>();
                        newParams.Add("count_2", GameDataManager.gameParam.count_2.ToString());
                        EventTracker.Track("game_start_2", newParams);
                    }
                    break;
                // Home and role select both return through MapManager.ReturnCover, and the bool
                // tells them apart.
                case "cover":
                    MapManager.get.ReturnCover(false);
                    break;
                case "select":
                    MapManager.get.ReturnCover(true);
                    break;
            }

            // Kills the looping and pending tweens on these targets before the panel is popped, so
            // they stop while it is hidden.
            ScoreText.DOKill();
            TipText.GetComponent<Text>().DOKill();
            PlusImage.GetComponent<Image>().DOKill();
            PlusText.DOKill();
            OnClosePanel();
        });
    }

    void playClickSound()
    {
        if (GameDataManager.gameParam.isSound)
        {
            AudioController.Instance.SoundPlay("Button",0.6f);
        }
    }

    /// <summary>
    /// Callback for OpenServer, where isR tells whether the connection worked. On success it
    /// resubmits nonzero bests and then shows the boards. In both cases the rank button is enabled
    /// again.
    /// </summary>
    void initGCR(bool isR)
    {
        RankButton.transform.GetComponent<Button>().interactable = true;
        if (isR)
        {
            if (GameDataManager.gameParam.maxDis > 0)
            {
                GameServerManager.Instance.SubmitScore("YOUR_LEADERBOARD_ID_DISTANCE", GameDataManager.gameParam.maxDis);
            }
            if (GameDataManager.gameParam.maxSuger > 0)
            {
                GameServerManager.Instance.SubmitScore("YOUR_LEADERBOARD_ID_SUGAR", GameDataManager.gameParam.maxSuger);
            }
            GameServerManager.Instance.ShowAllLeaderBoards();
        }
        else
        {
            MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_connect_Failed"], "OK");
        }
    }

    public void Click_Play()
    {
        Clicked_Change("play");
    }

    public void Click_RolerButton()
    {
        Clicked_Change("select");
    }

    public void Click_RankButton()
    {
        playClickSound();
        // Only the Google path disables the button against repeat opens; its delayed callback and
        // initGCR turn it back on.
        RankButton.transform.GetComponent<Button>().interactable = GameManager.get.curVersionType != GameManager.VersionType.Google;

        switch (GameManager.get.curVersionType)
        {
            case GameManager.VersionType.Ios:
                if (GameServerManager.Instance.IsWorking)
                {
                    GameServerManager.Instance.ShowAllLeaderBoards();
                }
                else
                {
                    MessageServerManager.Instance.ShowNotification("", TextDataManager.Instance.TextDict["Message_connect_Failed"], "OK");
                }
                break;
            case GameManager.VersionType.Google:
                if (GameServerManager.Instance.IsWorking)
                {
                    GameServerManager.Instance.ShowAllLeaderBoards();
                    MUtils.Instance.DoBeforeTime(MUtils.DefTag, 2.0f, delegate (int a, int b)
                    {
                        RankButton.transform.GetComponent<Button>().interactable = true;
                    });
                }
                else
                {
                    // When the game service is not working, a connection is attempted and initGCR
                    // handles the result.
                    GameServerManager.Instance.OpenServer(initGCR);
                }
                break;
            // Taptap, PC and Amazon only play the click sound.
            case GameManager.VersionType.Taptap:
                break;
            case GameManager.VersionType.PC:
                break;
            case GameManager.VersionType.Amazon:
                break;
        }
    }

    public void Click_HomeButton()
    {
        Clicked_Change("cover");
    }

    public void Click_StarButton()
    {
        playClickSound();
        UM_ReviewController.RequestReview();
    }

    public void Click_ShareButton()
    {
        playClickSound();
        // Runs as a coroutine so the capture can wait for the end of the frame.
        StartCoroutine(DoShareScreenshot());
    }

    IEnumerator DoShareScreenshot()
    {
        // ReadPixels below needs rendering for this frame to be finished.
        yield return new WaitForEndOfFrame();

        string shareText = @"OMG! I jumped " + GameDataManager.gameParam.curDis + " Steps in #JumpingBoy. \n";
        // Stays empty for any version type not listed below.
        string gameMarketUrl = "";
        switch (GameManager.get.curVersionType)
        {
            case GameManager.VersionType.Ios:
                gameMarketUrl = string.Format("https://itunes.apple.com/app/drop-road/id{0}", "YOUR_APPLE_APP_ID");
                break;
            case GameManager.VersionType.Google:
                gameMarketUrl = string.Format("http://play.google.com/store/apps/details?id={0}", Application.identifier);
                break;
            case GameManager.VersionType.Taptap:
                gameMarketUrl = string.Format("https://www.taptap.com/app/{0}", "YOUR_TAPTAP_APP_ID");
                break;
            case GameManager.VersionType.PC:
                gameMarketUrl = string.Format("https://studio.example/");
                break;
            case GameManager.VersionType.Amazon:
                gameMarketUrl = string.Format("https://www.amazon.com/dp/{0}/ref=apps_sf_sta", "YOUR_AMAZON_APP_ID");
                break;
        }

        // A 512 x 512 square is cut from the screen centre. For example, on 1080 x 1920 the read
        // rect starts at (284, 704). A side smaller than 512 gives a negative origin.
        int WIDTH = 512;
        int HEIGHT = 512;
        // ShotPanel is filled with the distance and the current role and background sprites. It is
        // shown only for the capture and hidden again below.
        GameManager.get.ShotPanel.SetActive(true);
        GameManager.get.ShotPanel.transform.Find("Text").GetComponent<Text>().text = GameDataManager.gameParam.curDis.ToString();
        GameManager.get.ShotPanel.transform.Find("ShowRoler").GetComponent<Image>().sprite = ShowRolerArr[GameDataManager.gameParam.curRoler];
        GameManager.get.ShotPanel.transform.Find("ShowCube").GetComponent<Image>().sprite = ShowCubeArr[MapManager.get.BgIndex];
        // Both cameras render into one screen-sized RenderTexture, the background camera first and
        // SCamera over it. ReadPixels then reads from RenderTexture.active.
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 0);
        GameManager.get.BGCamera.targetTexture = rt;
        GameManager.get.BGCamera.Render();
        GameManager.get.SCamera.targetTexture = rt;
        GameManager.get.SCamera.Render();
        RenderTexture.active = rt;
        Texture2D sceenshot = new Texture2D(WIDTH, HEIGHT, TextureFormat.RGB24, false);
        sceenshot.ReadPixels(new Rect((Screen.width - WIDTH) / 2, (Screen.height - HEIGHT) / 2, WIDTH, HEIGHT), 0, 0);
        sceenshot.Apply();

        UM_iNativeSharingClient unsc = UM_SocialService.SharingClient;
        UM_ShareDialogBuilder dialog = new UM_ShareDialogBuilder();
        dialog.SetText(shareText);
        dialog.SetUrl(gameMarketUrl);
        dialog.AddImage(sceenshot);
        // The sharing result is ignored.
        unsc.SystemSharingDialog(dialog, (result) => { });
        // Camera targets and the active render texture are reset so normal rendering goes back to
        // the screen.
        GameManager.get.SCamera.targetTexture = null;
        GameManager.get.BGCamera.targetTexture = null;
        RenderTexture.active = null;
        GameManager.get.ShotPanel.SetActive(false);

        // Both textures are created on each share, so they are destroyed here.
        Destroy(sceenshot);
        Destroy(rt);
    }

    public void Click_MediaOK()
    {
        // Stops a double tap, and stops OK after Cancel, from requesting a second reward ad in the
        // same showing.
        if (!_isAdsTap)
        {
            return;
        }

        _isAdsTap = false;

        playClickSound();
        // RewardAdOver gets a bool: true plays the gift opening and grants sugar, and false acts
        // like Cancel.
        AdServerManager.Instance.ShowAd_Reward(RewardAdOver);
    }
    public void Click_MediaCancel()
    {
        // Also the common exit of the reward flow: it hides the gift panel and starts the tap
        // prompt.
        _isAdsTap = false;

        playClickSound();

        HideRAD();
        ShowCloseTip();
    }
    public void RewardAdOver(bool isAll)
    {
        _isAdsTap = false;
        if (isAll)
        {
            // Sequence: fade the offer backdrop, shake the closed gift, pop it to 1.1 scale, then
            // swap to the open image and show the amount.
            MediaBasePanel.GetComponent<CanvasGroup>().DOFade(0f, 0.5f);

            MediaImageA.transform.DOShakeRotation(0.7f, UnityEngine.Random.Range(5, 9), UnityEngine.Random.Range(15, 22), 90, true).SetDelay(0.3f).OnComplete(delegate
            {
                MediaImageA.transform.DOScale(1.1f, 0.15f).SetDelay(0.05f).OnComplete(delegate
                {
                    if (GameDataManager.gameParam.isSound)
                    {
                        AudioController.Instance.SoundPlay("VFX_GiftBoxOpen",0.6f, 1.2f);
                    }
                    MediaImageA.SetActive(false);
                    MediaImageB.SetActive(true);

                    // The int overload of Random.Range excludes the upper bound, so the reward is
                    // 15 to 49. It replaces the run's addSuger.
                    GameDataManager.gameParam.addSuger = UnityEngine.Random.Range(15, 50);
                    MediaText.GetComponent<Text>().text = "+" + GameDataManager.gameParam.addSuger.ToString();
                    MediaText.transform.localScale = Vector3.zero;
                    MediaText.SetActive(true);
                    MediaText.transform.DOScale(1f, 0.4f).SetEase(Ease.OutBounce);
                    // After 1.1 s the offer closes, and the reward is applied like the run reward
                    // in ShowPanel, while adsTime is also counted.
                    MUtils.Instance.DoBeforeTime(MUtils.DefTag, 1.1f, delegate (int a, int b)
                    {
                        _isAdsTap = false;
                        HideRAD();

                        // Same count-up setup as ShowPanel: _nSuger holds the old total while
                        // curSuger is raised. maxSuger is not updated on this path.
                        int _nSuger = GameDataManager.gameParam.curSuger;
                        SugerText.text = _nSuger.ToString();
                        GameDataManager.gameParam.curSuger += GameDataManager.gameParam.addSuger;
                        GameDataManager.gameParam.adsTime += 1;
                        GameManager.get.CheckRolerUnlock();

                        // Only sets the mark; it is not cleared here when hasNew is false.
                        if (GameDataManager.gameParam.hasNew)
                        {
                            RolerButton_NewMark.SetActive(true);
                        }

                        // addSuger is at least 15 at this point, so this branch always runs.
                        if (GameDataManager.gameParam.addSuger > 0)
                        {
                            PlusText.text = GameDataManager.gameParam.addSuger.ToString();
                            PlusImage.transform.localPosition = new Vector3(-234 + (GameDataManager.gameParam.curSuger.ToString().Length - 1) * 37, -69, 0f);
                            PlusImage.GetComponent<Image>().DOFade(0.7f, 0.2f).SetDelay(0.2f).OnComplete(delegate
                            {
                                PlusImage.GetComponent<Image>().DOFade(0f, 0.2f).SetDelay(0.3f + PlusText.text.Length * 0.3f);
                            });
                            PlusText.DOFade(0.7f, 0.2f).SetDelay(0.2f).OnComplete(delegate
                            {
                                PlusText.DOFade(0f, 0.2f).SetDelay(0.2f + PlusText.text.Length * 0.2f);

                                // For a two-digit reward, the count-up lasts 0.2 + 2 * 0.2 = 0.6
                                // s.
                                DOTween.To(() => _nSuger, x => _nSuger = x, GameDataManager.gameParam.curSuger, 0.2f + PlusText.text.Length * 0.2f).SetUpdate(true).OnUpdate(delegate
                                {
                                    SugerText.text = _nSuger.ToString();
                                }).OnComplete(delegate
                                {
                                    // Ends through Click_MediaCancel, which calls HideRAD again
                                    // and reveals the tap prompt.
                                    Click_MediaCancel();
                                });
                            });
                        }
                    });
                });
            });

        }
        else
        {
            // A false result skips the gift and goes straight to the tap prompt.
            Click_MediaCancel();
        }
    }
}
