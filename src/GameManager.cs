/*
 * Runs a hopping game in one scene: the cover screen, character selection, the run itself and what
 * follows a fall. Start loads saved data, starts the services for the chosen platform and calls
 * Cover. Click_COVER_PLAY then fades into GameStart, after which Update turns taps and keys into
 * JumpTo calls. JumpTo asks MapManager for the next tile type and plays the matching tween: hop,
 * fall, trap, sugar, flight or super tile. The state number _curState and flags such as _isStart,
 * _isFly, _isBack and _isSuper gate input and the camera and shadow following in LateUpdate, and
 * many DOTween callbacks flip these flags later, so the order in which tweens complete matters.
 * Falls go through Drop, Over and either a revive panel or OverSelect, while CheckRolerUnlock and
 * CheckAchievements compare saved totals against fixed tables and thresholds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using SA.CrossPlatform.UI;
using SA.CrossPlatform.Analytics;

/// <summary>
/// Start stores the instance in the static get, so only one GameManager should be started; a second
/// one would overwrite get and take over every call made through it.
/// </summary>
public class GameManager : MonoBehaviour
{
    #region < 預設屬性 >

    /// <summary>
    /// Assigned in Start, so any access through get before this component's Start has run sees
    /// null.
    /// </summary>
    public static GameManager get;

    /// <summary>
    /// The view camera for cover, selection and play. Cover, GameStart, ShowSelect and CloseSelect
    /// tween its size and rotation, and LateUpdate makes it follow RolerContent on x during a run.
    /// </summary>
    public Camera MCamera;
    public Camera BGCamera;
    public Camera SCamera;

    /// <summary>
    /// Parent that every run movement tween acts on. _curRoler is instantiated under it, so jumps
    /// move the parent while scale, squash and rotation tweens act on the child roler.
    /// </summary>
    public GameObject RolerContent;
    public GameObject MapCountent;
    /// <summary>
    /// A single shadow object shared by the cover and the run. Start caches its material, and
    /// LateUpdate rewrites its position, scale and alpha every frame from the height of whichever
    /// roler is active.
    /// </summary>
    public GameObject Shadow;
    public GameObject VFX_Suger;
    public GameObject VFX_SP;
    public GameObject VFX_Santa;
    public GameObject VFX_Trap;
    public GameObject VFX_JSQ;
    /// <summary>
    /// Flight props: index 1 is shown during a flight in scene 2 and index 0 in every other scene.
    /// fly_End and GameStart hide both, so the array needs at least two entries.
    /// </summary>
    public GameObject[] ROLE_SP;
    /// <summary>
    /// Indexed by gameParam.curRoler, the same index used for ShadowSizeParam, JumpSoundParam and
    /// RolerUnlockParam, so all four must stay in step; each of the three tables below holds 28
    /// entries.
    /// </summary>
    public GameObject[] RolerList;

    public GameObject CoverPref;
    public GameObject GamePanel;
    public GameObject RelivePanel;
    public GameObject TipPanel;
    public GameObject ShotPanel;
    /// <summary>
    /// Full-screen image that hides transitions. Cover fades it out, and Click_COVER_PLAY fades it
    /// in before GameStart and out again afterwards.
    /// </summary>
    public GameObject BlackCoverPanel;

    public GameObject SugerUI_Pref;
    public GameObject Snow;
    public GameObject V2Countent;
    public GameObject Sea;

    /// <summary>
    /// Tutorial step. 0 means no tutorial; 1 to 5 each expect one direction; 6 is the step after
    /// the countdown starts. ShowTips_Guid sets 1 and ShowTips_Guid_Judge advances it.
    /// </summary>
    public int inGuid;

    /// <summary>
    /// Base tween time in seconds; most timings are multiples of it. At 0.35 a normal hop lasts
    /// 0.35 s, a fall arc in Drop 0.35 * 2.4 = 0.84 s and the opening drop of a run 0.35 * 2 = 0.7
    /// s.
    /// </summary>
    public float JumpSpeed = 0.35f;
    /// <summary>
    /// Roler scale outside super state. fly_End and JSQ_End compare the roler's z scale with it to
    /// decide whether super_End still has to shrink the roler.
    /// </summary>
    public float RoleSize_Def = 1.0f;
    public float RoleSize_Super = 1.5f;
    /// <summary>
    /// Given in seconds but counted in frames by Update: the limit is SuperTimeMax * 60, so 18
    /// gives 1080 frames, which equals 18 s only at the 60 fps target that Start sets.
    /// </summary>
    public float SuperTimeMax = 18f;

    #region < 版本類型 >

    /// <summary>
    /// Chooses which platform services Start initialises. PC and WP have no case in that switch.
    /// </summary>
    public enum VersionType
    {
        Google = 0      //安卓
        , Taptap = 1    //TapTap平台
        , Ios = 2       //IOS
        , PC = 3        //PC
        , Amazon = 4    //亞馬遜
        ,WP = 5
    }

    /// <summary>
    /// Inspector setting that Start reads through get, so the running instance's value decides
    /// which services start.
    /// </summary>
    public VersionType curVersionType = VersionType.PC;

    #endregion

    #region < 自用參數 >

    public GUISkin mySkin;

    #endregion

    #region < Param >

    /// <summary>
    /// Distance on x that the camera keeps ahead of RolerContent while it follows during play.
    /// </summary>
    private float FlowXdis = 4f;
    /// <summary>
    /// Peak shadow alpha, about 0.41. LateUpdate multiplies it by the height factor, squared during
    /// play, and subtracts 0.1, so a high roler casts a shadow with zero or negative alpha.
    /// </summary>
    private float ShoadowAlpha = 105.0f / 255.0f;

    #region < 影子大小 >

    /// <summary>
    /// Base shadow scale per roler, 28 entries indexed by curRoler. GameStart applies it directly,
    /// and LateUpdate multiplies it by the height factor from getShadowP or getShadowP_Cover.
    /// </summary>
    private float[] ShadowSizeParam = { 12.9f, 1,1,11.9f,10, 10, 10,
        10, 11,1, 10, 10,10, 10,12, 14, 10, 9, 10, 10,
        10, 10, 10, 8, 10,10,10,10,
    };
    #endregion

    #region < 預設播放音效 >

    /// <summary>
    /// Default jump sound per roler, 28 entries indexed by curRoler. The entry is copied into both
    /// _defJumpSound and _curJumpSound; super_Begin later swaps _curJumpSound to Jump_Super and
    /// super_End restores it from _defJumpSound.
    /// </summary>
    private string[] JumpSoundParam = {
        "Jump","Jump_Man","Jump_Franconia",
        "Jump","Jump_Man","Jump_Vampire",
        "Jump_Man","Jump_Man","Jump",
        "Jump","Jump_Man","Jump_Man",
        "Jump","Jump_Man","Jump_Ghost",
        "Jump_Franconia","Jump","Jump",
        "Jump_Man","Jump","Jump_Man",
        "Jump","Jump_Ho","Jump",
        "Jump","Jump_Man","Jump",
        "Jump_Man",
    };

    #endregion

    #region < 場景背景音樂 >

    /// <summary>
    /// One music list per scene, indexed by curSenceIndex, so that index must be 0, 1 or 2.
    /// GameStart passes the whole inner array to BGMPlay.
    /// </summary>
    private string[][] ThemeMusicParam = {
        new string[] { "BGM_Hallow_Intro", "BGM_Hallow" },
        new string[] { "V2_FM" },
        new string[] { "V3_GameBGM" }
    };

    #endregion

    #region < 角色解鎖參數 >

    /// <summary>
    /// Unlock rule per roler. The first string picks the test in CheckRolerUnlock: A unlocks at
    /// once, B compares curSuger, C compares maxDis, and D compares adsTime or passes when ads are
    /// off. The second string is the threshold read with int.Parse, so every B, C or D row needs a
    /// numeric second entry.
    /// </summary>
    private readonly string[][] RolerUnlockParam = {
        new string[] { "A"},        //0
        new string[] { "B" ,"20"},  //1
        new string[] { "B" ,"50"},  //2
        new string[] { "C" ,"50"},  //3
        new string[] { "B" ,"80"},  //4
        new string[] { "D", "5"},   //5

        new string[] { "B" ,"100"}, //6
        new string[] { "B" ,"100"}, //7
        new string[] { "B" ,"150"}, //8
        new string[] { "B" ,"150"}, //9
        new string[] { "C" ,"100"}, //10

        new string[] { "B" ,"200"}, //11
        new string[] { "C" ,"200"}, //12
        new string[] { "B" ,"200"}, //13
        new string[] { "B" ,"300"}, //14
        new string[] { "B" ,"500"}, //15

        new string[] { "B" ,"150"}, //16
        new string[] { "B" ,"300"}, //17
        new string[] { "B" ,"250"}, //18
        new string[] { "B" ,"200"}, //19
        new string[] { "B" ,"300"}, //20

        new string[] { "B" ,"300"}, //21
        new string[] { "B" ,"800"}, //22
        new string[] { "C" ,"300"}, //23
        new string[] { "B" ,"300"}, //24
        new string[] { "B" ,"150"}, //25

        new string[] { "B" ,"200"}, //26
        new string[] { "B" ,"300"}, //27
    };

    /// <summary>
    /// Same layout as RolerUnlockParam, with one row per scene; it is read through
    /// ALLSceneUnlockParam.
    /// </summary>
    private readonly string[][] SceneUnlockParam = {
        new string[] { "A"},        //0
        new string[] { "B" ,"200"}, //1
        new string[] { "B" ,"100"}, //2
    };
    public float DefGiftTime = 3600.0f;

    #endregion

    #endregion

    #region < 發力槽特效 >

    /// <summary>
    /// Highest fever level. Combo stops raising fever here, and feverUp has one case for each level
    /// from 0 to 4.
    /// </summary>
    private int feverMax = 4;
    /// <summary>
    /// Power bar capacity. PowerUp adds 0.25 to 2.5 per hit depending on fever, so at fever 4 the
    /// bar fills from empty in 100 / 2.5 = 40 hits.
    /// </summary>
    private float magicPowerMax = 100.0f;
    /// <summary>
    /// Tints for fever levels 0 to 4, in order; feverUp copies one of them into _curFeverColor.
    /// </summary>
    private Color fever_0 = new Color(153f / 255f, 140f / 255f, 140f / 255f, 1);
    private Color fever_1 = new Color(243f / 255f, 153f / 255f, 51f / 255f, 1);
    private Color fever_2 = new Color(243f / 255f, 243f / 255f, 204f / 255f, 1);
    private Color fever_3 = new Color(255f / 255f, 204f / 255f, 0f / 255f, 1);
    private Color fever_4 = new Color(255f / 255f, 255f / 255f, 0f / 255f, 1);
    /// <summary>
    /// Colour of the current fever level, kept at alpha 1 after feverUp. PowerUp builds the bar
    /// background flashes from its rgb values.
    /// </summary>
    private Color _curFeverColor = Color.white;

    #endregion

    #region < 私有參數 >

    /// <summary>
    /// GameStart is the only place that sets 1. The cover exit tween sets -1, and ShowSelect or
    /// Cover with isInSelect set 3. Update handles input only in state 1, and LateUpdate hides the
    /// shadow in state -1.
    /// </summary>
    private int _curState = 0;
    //-1 : 轉場中,
    // 0:封面
    // 1:遊戲中
    // 3:角色选择

    private bool _isStart = false;
    /// <summary>
    /// Becomes true on the first accepted move once the tutorial step is 0. Until then JumpTo
    /// passes every move through ShowTips_Guid_Judge, which can reject it.
    /// </summary>
    private bool _isRun = false;
    /// <summary>
    /// Edge detection for the mouse: a held button triggers one jump, and the next tap only counts
    /// after the button has been released.
    /// </summary>
    private bool _isDown = false;
    /// <summary>
    /// True while a trap knock-back plays. It blocks normal jumps but not the isSp jump that the
    /// trap sequence makes itself.
    /// </summary>
    private bool _isBack = false;
    /// <summary>
    /// True from the moment a flight or sleigh drop is decided until fly_End or JSQ_End. While it
    /// is set, Update, JumpTo, Combo and PowerUp ignore input and hits.
    /// </summary>
    private bool _isFly = false;
    private bool _isSuper = false;
    private bool _isBell = false;
    private bool _isSantaCome = false;
    /// <summary>
    /// Counts frames in super state and uses two sentinels: -1 while the grow tween runs and -2
    /// while the shrink tween runs. Update counts only values of 0 or more, and the tween callbacks
    /// check the sentinel, so a later begin or end cancels the effect of an earlier one.
    /// </summary>
    private float _curSuperTime;

    /// <summary>
    /// Camera start position for a run; GameStart then tweens its y from 200 down to 20.
    /// </summary>
    private Vector3 CaramInitPos = new Vector3(64, 200, 0);
    /// <summary>
    /// Scratch vector reused by LateUpdate for positions and scales, so its contents mean nothing
    /// between frames.
    /// </summary>
    private Vector3 TargetPos;

    private Color _tempShadowColor;
    /// <summary>
    /// Per-renderer copy of the shadow material. Changing its colour alpha fades only this shadow.
    /// </summary>
    private Material _tempShadowMaterial;
    /// <summary>
    /// Material of the current run roler. Its _Alpha property is tweened to 1 by Drop and back to 0
    /// on revive, and LateUpdate reads it to fade the shadow along with the roler.
    /// </summary>
    private Material _tempRolerMaterial;

    /// <summary>
    /// Looping tutorial highlight. It is killed and rebuilt for each hint and set to null by
    /// HideTips.
    /// </summary>
    private Sequence _guidS;
    /// <summary>
    /// Sleigh path sequence built by bell_Begin and killed by a new bell_Begin or by StopBell.
    /// </summary>
    private Sequence _santaS;

    /// <summary>
    /// Roler instance for the current run, under RolerContent. GameStart and OverSelect destroy it;
    /// many callbacks use it without a null check, so it has to exist while a run is active.
    /// </summary>
    private GameObject _curRoler;
    private GameObject _curCover;
    /// <summary>
    /// Roler shown on the cover, placed under the cover's Roler child and rebuilt by ChangeRoler.
    /// </summary>
    private GameObject _coverRoler;
    /// <summary>
    /// Sleigh object used in scene 1. GameStart creates it once under V2Countent, and destroys it
    /// when scene 0 is chosen.
    /// </summary>
    private GameObject CurSanta;

    //當前音效
    private string _curJumpSound;
    //預設音效
    private string _defJumpSound;
    //主題音樂
    private string[] _curThemeMusic;
    //當局吃糖數量
    private int _curSugerCount;
    //額外生命
    private int _extraLife;

    #endregion
    #endregion

    /// <summary>
    /// The order of steps matters. get and the shadow material are set before anything reads them,
    /// saved data loads before the platform services read flags such as isShowAds, and
    /// CheckRolerUnlock runs before Cover checks curRoler against RolerConfig.
    /// </summary>
    private void Start()
    {
        Application.targetFrameRate = 60; //設置遊戲幀率
        get = this;
        // Reading .material gives this renderer its own material instance, so the alpha changes
        // made later affect only this shadow.
        _tempShadowMaterial = Shadow.GetComponent<MeshRenderer>().material;
        _tempShadowColor = Shadow.GetComponent<MeshRenderer>().material.color;

        // The screen starts as opaque white; Cover fades the panel's alpha to 0 over 1 s.
        BlackCoverPanel.GetComponent<Image>().color = Color.white;
        BlackCoverPanel.SetActive(true);

        GameDataManager.Instance.loadData();
        // Stores the launch time as a local date string for other code to read.
        GameDataManager.gameParam.curTime = System.DateTime.Now.ToString();
        GameDataManager.gameParam.isFirstRestart = true;

        GameDataManager.gameParam.hasNewConfig = false;

        //初始化服务
        UM_AnalyticsService.Client.Init();


        // The ad SDK's facade is started on every build, as the game calls it on each; its calls
        // do nothing off Android and iPhone. The services below, ads among them, are started per
        // platform, and PC and WP start none of them.
        SOLDANO.Unity.SOLDANO.Init();
        switch (get.curVersionType)
        {
            // Each case starts only the services for its platform. The ad service starts
            // unconditionally in this case and the Taptap case, but only when isShowAds is set in
            // the Ios and Amazon cases.
            case VersionType.Google:
                {
                    //退出選擇存檔狀態到雲端
                    ExitController.Instance.init();
                    MessageServerManager.Instance.Init();
                    AdServerManager.Instance.init();
                    BillingServerManager.Instance.Init(null);
                }
                break;
            case VersionType.Ios:
                {
                    // On iOS the game server opens first, which CheckAchievements needs because it
                    // returns early unless the server reports IsWorking.
                    GameServerManager.Instance.OpenServer(null);

                    //若允許播放廣告
                    if (GameDataManager.gameParam.isShowAds)
                    {
                        AdServerManager.Instance.init();
                    }

                    BillingServerManager.Instance.Init(null);
                }
                break;
            case VersionType.Taptap:
                {
                    //退出選擇存檔狀態到雲端
                    ExitController.Instance.init();
                    AdServerManager.Instance.init();
                }
                break;
            case VersionType.Amazon:
                {
                    //退出選擇存檔狀態到雲端
                    ExitController.Instance.init();
                    //若允許播放廣告
                    if (GameDataManager.gameParam.isShowAds)
                    {
                        AdServerManager.Instance.init();
                    }
                }
                break;
        }
        // Runs before Cover so that rule A entries are already marked '1' when Cover checks
        // whether the saved roler is unlocked.
        CheckRolerUnlock();
        //初始載入動畫
        Cover();
    }
    /// <summary>
    /// Builds the cover scene. It fades out the black panel, sets state 0 (or 3 with isInSelect),
    /// replaces the cover and cover roler, starts the cover music and places the camera. It then
    /// either drops the roler in through a timed tween chain or, coming from selection, places it
    /// at once. _isStart turns true only when the cover panel is pushed, and Click_COVER_PLAY waits
    /// for that.
    /// </summary>
    private void Cover(bool isFirst = true,bool isInSelect = false)
    {
        BlackCoverPanel.SetActive(true);
        BlackCoverPanel.transform.SetAsLastSibling();
        // The fade lasts 1 s on first entry and 2 s on later returns. The panel is deactivated
        // when the fade ends so it stops covering the screen.
        BlackCoverPanel.GetComponent<Image>().DOFade(0f, isFirst ? 1f : 2f).OnComplete(() =>
        {
            BlackCoverPanel.SetActive(false);
        });

        _curState = 0;

        if (isInSelect)
        {
            _curState = 3;
        }

        // Cleared so that Click_COVER_PLAY does nothing until the intro animations below have
        // finished.
        _isStart = false;
        // A previous cover and cover roler are destroyed before new ones are built, so returning
        // to the cover does not stack copies.
        if (_curCover)
        {
            Destroy(_curCover);
        }
        if (_coverRoler)
        {
            Destroy(_coverRoler);
        }
        Snow.SetActive(false);
        //播放背景音樂
        if (GameDataManager.gameParam.isMusic)
            AudioController.Instance.BGMPlay("V3_CoverBG", 0.5f, 4f);
        else
            AudioController.Instance.BGMPlay("V3_CoverBG", 0, 0);
        BGManager.get.InitSea(true);

        // Falls back to roler 0 when the saved choice is not unlocked. Entry 0 uses rule A, which
        // CheckRolerUnlock sets to '1'.
        if (GameDataManager.gameParam.RolerConfig[GameDataManager.gameParam.curRoler] != '1')
        {
            GameDataManager.gameParam.curRoler = 0;
        }
        _defJumpSound = _curJumpSound = JumpSoundParam[GameDataManager.gameParam.curRoler];

        if (isFirst)
        {
            // First entry starts zoomed in, at size 30.5, and turns to the 45/45 view after 3 s.
            // The zoom-out to 72 further down finishes the intro.
            MCamera.transform.localPosition = new Vector3(64, 20, 0);
            MCamera.orthographicSize = 30.5f;
            MCamera.transform.DORotate(new Vector3(45, 45, 0), 1.5f).SetDelay(3);
        }
        else
        {
            MCamera.transform.localPosition = new Vector3(64, 20, 0);
        }

        // Spawned 30 units below its rest position. The non-selection branch tweens it up to y 0,
        // while the selection branch snaps it to zero.
        _curCover = Instantiate(CoverPref, new Vector3(0, -30, 0), Quaternion.identity, transform);

        if (isInSelect)
        {
            // From selection the roler is created 200 units up with no star effect and is then
            // moved to local y 0 below, so it appears at rest at once.
            ChangeRoler(isCover : true);
        }
        else
        {
            // Starts after the camera motion: 3.1 s on first entry and 2.1 s otherwise.
            // ChangeRoler(true, true) places the roler 200 up, then it squashes at 0.35 * 1.75 =
            // 0.61 s while falling for 0.35 * 1.8 = 0.63 s, so the squash lands on the impact.
            MUtils.Instance.DoBeforeTime("CoverRoler", isFirst ? 3.1f : 2.1f, (int a, int b) =>
            {
                ChangeRoler(true, true);
                _coverRoler.transform.DOScaleY(0.8f, 0.15f).SetDelay(JumpSpeed * 1.75f);
                _coverRoler.transform.DOScaleX(1.2f, 0.16f).SetDelay(JumpSpeed * 1.75f);
                _coverRoler.transform.DOScaleZ(1.2f, 0.16f).SetDelay(JumpSpeed * 1.75f);
                _coverRoler.transform.DOMoveY(0, JumpSpeed * 1.8f).OnComplete(() =>
                {
                    if (GameDataManager.gameParam.isSound)
                    {
                        AudioController.Instance.SoundPlay(_curJumpSound, 0.9f, 0.8f, 0);
                    }

                    // After landing the roler returns to default size and starts an endless idle
                    // hop in place. Random.Range with int arguments excludes the upper bound, so
                    // the start delay is 1 or 2 s.
                    _coverRoler.transform.DOScale(RoleSize_Def, 0.19f).SetDelay(0.16f).OnComplete(() =>
                    {
                        _coverRoler.transform.DOKill();
                        _coverRoler.transform.DOJump(_coverRoler.transform.position, 7, 1, JumpSpeed * 0.3f).SetDelay(UnityEngine.Random.Range(1, 3)).SetLoops(-1).OnStepComplete(() =>
                        {
                            if (GameDataManager.gameParam.isSound)
                            {
                                AudioController.Instance.SoundPlay(_curJumpSound, 0.6f, 1f, 0);
                            }

                            // The idle loop stops itself once the state leaves 0, for example on
                            // entering selection or the -1 transition.
                            if (get.CurState != 0)
                            {
                                _coverRoler.transform.DOKill();
                            }
                        });
                    });
                });
            });
        }
        GamePanel.SetActive(false);
        _defJumpSound = _curJumpSound = JumpSoundParam[GameDataManager.gameParam.curRoler];
        // The tip label is turned back on and pulsed on z with an endless yoyo each time the cover
        // is built.
        _curCover.transform.Find("Tip").gameObject.SetActive(true);
        _curCover.transform.Find("Tip").transform.DOScaleZ(1.1f,0.5f).SetLoops(-1, LoopType.Yoyo);
        
        if (isInSelect)
        {
            // Coming from selection, the roler and the cover are placed at rest and the cover
            // panel is pushed at once, without the intro tweens.
            Vector3 V = _coverRoler.transform.localPosition;
            V.y = 0;
            _coverRoler.transform.localPosition = V;
            _curCover.transform.localPosition =Vector3.zero;
            UIManager.Instance.pushPanel(UIPanelType.CoverPanel);
            _isStart = true;
        }
        else
        {

            // The cover rises into place after 1.5 s on first entry or 0.5 s otherwise, taking 2.5
            // s.
            _curCover.transform.DOMoveY(0, 2.5f).SetDelay(isFirst ? 1.5f : 0.5f);

            // _isStart becomes true only when the 3 s zoom-out ends. It has a 1.5 s delay on first
            // entry, so the first cover accepts play after 4.5 s.
            MCamera.DOOrthoSize(72, 3).SetDelay(isFirst ? 1.5f : 0).OnComplete(() =>
            {
                UIManager.Instance.pushPanel(UIPanelType.CoverPanel);
                _isStart = true;
            });
        }
    }

    /// <summary>
    /// Only state 1 handles anything. Within it, nothing happens until _isStart is set, or while
    /// flying or knocked back. The super timer is counted before input, so a frame that ends super
    /// state can still accept a jump.
    /// </summary>
    private void Update()
    {
        switch (_curState)
        {
            case 0:

                break;
            case 1:

                #region  < 判斷是否做跳躍判斷 >

                if (!_isStart)
                {
                    return;
                }

                if (_isFly || _isBack)
                {
                    return;
                }

                #endregion

                #region  < 超級狀態 >
                if (_isSuper)
                {
                    if (_curSuperTime >= 0)
                    {
                        // Counts frames, not seconds: at the 60 fps target, 18 s is 1080 frames.
                        // While the sentinel is -1 or -2 counting pauses, and super_End sets -2,
                        // so this test fires only once.
                        _curSuperTime++;
                    }
                    if (_curSuperTime > SuperTimeMax * 60.0f)
                    {
                        super_End();
                    }
                }
                #endregion

                #region  < 跳轉判斷 >

                // For joystick type 0 a new press picks the direction by x: from 75% of the width
                // rightwards it is R, up to 25% it is L, and the middle half is W. On a 1080-wide
                // screen that means x >= 810, x <= 270, or anything between.
                if (Input.GetMouseButton(0))
                {
                    if (!_isDown)
                    {
                        _isDown = true;
                        switch (GameDataManager.gameParam.joystickType)
                        {
                            case 0:
                                if (Input.mousePosition.x >= Screen.width * 0.75f)
                                {
                                    JumpTo("R");
                                }
                                else if (Input.mousePosition.x <= Screen.width * 0.25f)
                                {
                                    JumpTo("L");
                                }
                                else
                                {
                                    JumpTo("W");
                                }
                                break;
                            // Joystick types 1 to 3 do nothing with a raw press here, though
                            // _isDown is still latched.
                            case 1:

                                break;
                            case 2:

                                break;
                            case 3:

                                break;
                        }
                    }
                }
                else
                {
                    _isDown = false;
                }

                // Keys are read separately from the mouse latch and the joystick type: A and the
                // left arrow give L, D and the right arrow give R, S and the down arrow give W.
                // JumpTo's own gates still apply.
                if (Input.GetKeyDown("a"))
                {
                    JumpTo("L");
                }
                if (Input.GetKeyDown("d"))
                {
                    JumpTo("R");
                }
                if (Input.GetKeyDown("s"))
                {
                    JumpTo("W");
                }
                if (Input.GetKeyDown("left"))
                {
                    JumpTo("L");
                }
                if (Input.GetKeyDown("right"))
                {
                    JumpTo("R");
                }
                if (Input.GetKeyDown("down"))
                {
                    JumpTo("W");
                }

                #endregion

                break;
        }
    }
    /// <summary>
    /// Runs after Update each frame to move the camera and shadow to the roler's current position.
    /// In state -1 the shadow is only hidden and nothing else runs.
    /// </summary>
    private void LateUpdate()
    {
        if (_curState == -1)
        {
            _tempShadowColor.a = 0;
            _tempShadowMaterial.color = _tempShadowColor;
            return;
        }

        switch (_curState)
        {
            case 0:
                if (_coverRoler != null)
                {
                    // The shadow sits on y 0 under the cover roler. Its scale is the height factor
                    // times the roler's table size times the cover's scale, and its alpha is the
                    // factor squared times ShoadowAlpha minus 0.1.
                    TargetPos = _coverRoler.transform.position;
                    TargetPos.y = 0;
                    Shadow.transform.position = TargetPos;
                    TargetPos.y = 1;

                    float f = getShadowP_Cover();
                    // Example for roler 0 standing at y 0 with scale 1: f = 0.8, scale 0.8 * 12.9
                    // = 10.32, alpha 0.64 * 0.41 - 0.1, which is about 0.16.
                    TargetPos.x = TargetPos.y = TargetPos.z = f * ShadowSizeParam[GameDataManager.gameParam.curRoler];
                    Shadow.transform.localScale = TargetPos * _coverRoler.transform.parent.transform.localScale.x;
                    _tempShadowColor.a = f * f * ShoadowAlpha - 0.1f;
                    _tempShadowMaterial.color = _tempShadowColor;
                }
                break;
            case 1:
                if (_curRoler != null)
                {
                    if (_isStart)
                    {
                        // Eases the camera's x toward the roler's x plus 4 at a rate of 4 *
                        // deltaTime, which closes about 6.7% of the gap per frame at 60 fps; the
                        // camera's y and z stay as they are.
                        TargetPos = MCamera.transform.position;
                        TargetPos.x = RolerContent.transform.position.x + FlowXdis;
                        MCamera.transform.position = Vector3.Lerp(MCamera.transform.position, TargetPos, 4f * Time.deltaTime);

                        // Scene 1 keeps the snow centred on the camera, and scene 2 lets BGManager
                        // follow the camera.
                        if (GameDataManager.gameParam.curSenceIndex == 1)
                        {
                            Snow.transform.localPosition = MCamera.transform.position;
                        }

                        if (GameDataManager.gameParam.curSenceIndex == 2)
                        {
                            BGManager.get.UpdateWithCamera();
                        }
                        TargetPos = RolerContent.transform.position;
                        TargetPos.y = 0;
                        Shadow.transform.position = TargetPos;
                        TargetPos.y = 1;

                        float f = getShadowP();
                        TargetPos.x = TargetPos.y = TargetPos.z = f * ShadowSizeParam[GameDataManager.gameParam.curRoler];
                        Shadow.transform.localScale = TargetPos;
                        // The alpha is also scaled by 1 - _Alpha. As Drop fades the roler out by
                        // raising _Alpha toward 1, the shadow fades with it.
                        _tempShadowColor.a = (1 - _tempRolerMaterial.GetFloat("_Alpha")) * (f * f * ShoadowAlpha) - 0.1f;
                        // A roler whose local y is below -1.5 counts as fallen, and its shadow is
                        // hidden.
                        if (_curRoler.transform.localPosition.y < -1.5f)
                        {
                            _tempShadowColor.a = 0;
                        }


                        _tempShadowMaterial.color = _tempShadowColor;
                    }
                    else
                    {
                        // While the run is not started (the intro drop, a fall or a revive), the
                        // shadow uses the linear factor instead of its square and is hidden once
                        // RolerContent goes below y 0.
                        TargetPos = RolerContent.transform.position;
                        TargetPos.y = 0;
                        Shadow.transform.position = TargetPos;

                        if (RolerContent.transform.position.y >= 0)
                        {
                            TargetPos.y = 1;
                            float f = getShadowP();
                            TargetPos.x = TargetPos.y = TargetPos.z = f * ShadowSizeParam[GameDataManager.gameParam.curRoler];
                            Shadow.transform.localScale = TargetPos;
                            _tempShadowColor.a = f * ShoadowAlpha - 0.1f;
                            if (_curRoler.transform.localPosition.y < -1.5f)
                            {
                                _tempShadowColor.a = 0;
                            }
                            _tempShadowMaterial.color = _tempShadowColor;
                        }
                        else
                        {
                            // The alpha > 0 guard means the zero scale and clear colour are
                            // written once, not on every frame spent below ground.
                            if (_tempShadowColor.a > 0)
                            {
                                TargetPos.y = 1;
                                TargetPos.x = TargetPos.z = 0;
                                Shadow.transform.localScale = TargetPos;
                                _tempShadowColor.a = 0;
                                _tempShadowMaterial.color = _tempShadowColor;
                            }
                        }
                    }

                }
                break;
        }
    }

    /// <summary>
    /// Height factor for the run roler: 1 at the ground, falling linearly to 0 at y 80 / 1.5, which
    /// is about 53.3, then multiplied by 0.8 times the roler's x scale. Example: at y 20 it gives
    /// (80 - 30) / 80 = 0.625, times 0.8 = 0.5 at scale 1. Below -0.1, or with no roler, it is 0.
    /// </summary>
    private float getShadowP()
    {
        if (_curRoler == null)
        {
            return 0;
        }
        if (RolerContent.transform.position.y <= -0.1f)
        {
            return 0;
        }
        float P = 80 - (RolerContent.transform.position.y) * 1.5f;
        if (P < 0)
        {
            P = 0;
        }
        else
        {
            P /= 80;
            P *= (_curRoler.transform.localScale.x * 0.8f);
        }
        return P;
    }

    /// <summary>
    /// The same formula for the cover roler. Because Cover drops that roler from 200 up, its shadow
    /// stays at zero until the roler is close to the ground.
    /// </summary>
    private float getShadowP_Cover()
    {
        if (_coverRoler == null)
        {
            return 0;
        }
        if (_coverRoler.transform.position.y <= -0.1f)
        {
            return 0;
        }
        float P = 80 - (_coverRoler.transform.position.y) * 1.5f;
        if (P < 0)
        {
            P = 0;
        }
        else
        {
            P /= 80;
            P *= (_coverRoler.transform.localScale.x * 0.8f);
        }
        return P;
    }

    #region  < 遊戲OBJ, RLW:Right.Left.Center, MOVE > 
    /// <summary>
    /// 跳躍RoleObj
    /// </summary>
    private void JumpTo(string RLW, bool isSp = false,int step = 1)
    {

        // Gates: flying blocks every jump; knock-back blocks only normal jumps, so the trap
        // sequence's own isSp jump still runs; and nothing moves before the run has started.
        if (_isFly)
        {
            return;
        }
        if (!isSp)
        {
            if (_isBack)
            {
                return;
            }
        }
        if (!_isStart)
        {
            return;
        }

        // Before the first real move, each direction goes through the tutorial check, and a
        // rejected direction returns without moving. Once the step is 0, the first move sets
        // _isRun, clears the changed-joystick flag, saves it, and hides the tips.
        if (!_isRun)
        {
            if (!ShowTips_Guid_Judge(RLW))
            {
                return;
            }
            if (inGuid == 0)
            {
                if (GameDataManager.gameParam.isFirst || GameDataManager.gameParam.isChangedJoystickType)
                {
                    GameDataManager.gameParam.isChangedJoystickType = false;
                    GameDataManager.Instance.writeData();
                }
                _isRun = true;
                HideTips();
            }
        }

        if (GameDataManager.gameParam.isSound)
        {
            AudioController.Instance.SoundPlay(_curJumpSound, 0.6f, 1f, 0);
        }
        // Killing the hop in progress means a quick second input starts its jump from wherever the
        // roler is in mid-air.
        RolerContent.transform.DOKill();

        // The target position comes back in xyz and the tile type in w. CurIndex is read after the
        // call and used as the target tile in the delayed callbacks below.
        Vector4 nextP = MapManager.get.GoNextAndGetType(RLW, step);
        int targetIndex = MapManager.get.CurIndex;

        int type = Mathf.FloorToInt(nextP.w);
        bool isShake = false;
        // In super state a trap (type 2) is handled as a sugar tile (type 3) with isShake set, so
        // the trap is destroyed, the camera shakes and two sugars are counted.
        if (_isSuper && type == 2)
        {
            type = 3;
            isShake = true;
        }

        switch (type)
        {
            // Normal hops rise 7, or 12 in super state. Special jumps from a trap rise 17 for one
            // tile at 0.9 times the hop time, or 25 for two tiles at 1.1 times.
            case 0://OK 
                if (!isSp)
                {
                    RolerContent.transform.DOJump(nextP, _isSuper ? 12 : 7, 1, JumpSpeed);
                }
                else
                {
                    if (step == 1)
                    {
                        RolerContent.transform.DOJump(nextP, 17, 1, JumpSpeed * 0.9f);
                    }
                    else
                    {
                        RolerContent.transform.DOJump(nextP, 25, 1, JumpSpeed * 1.1f);
                    }
                }
                break;
            // A miss: the run stops, and Drop arcs the roler to a point 80 below the target, moved
            // sideways on z and x for L or R. Over runs when that arc ends, and Miss resets the
            // combo now.
            case 1:
                _isStart = false;
                if (RLW == "L")
                {
                    nextP.y -= 80;
                    nextP.z += 15;
                    nextP.x += 20;
                    Drop(0, nextP);
                }
                else if (RLW == "R")
                {
                    nextP.y -= 80;
                    nextP.z -= 20;
                    nextP.x += 20;
                    Drop(0, nextP);
                }
                else
                {
                    nextP.y -= 80;
                    Drop(0, nextP);
                }
                Miss();
                break;
            // Trap: a low hop onto the tile, then a forced backward W jump of 1 tile, or 2 when
            // TrapEffect returns anything other than 0, followed by a squash shake.
            case 2:
                _isBack = true;
                nextP.y += 3;
                int TrapType = MapManager.get.TrapEffect(targetIndex);
                // Built paused so that every step is added before it starts playing.
                Sequence trapS = DOTween.Sequence();
                trapS.Pause();
                trapS.Append(
                    RolerContent.transform.DOJump(nextP, 5, 1, JumpSpeed *0.9f)
                );

                trapS.AppendCallback(
                    ()=>{ 
                        // Runs while _isBack is still true, which is why the isSp flag lets this
                        // jump past the knock-back gate. Miss then resets the combo.
                        JumpTo("W", true, TrapType == 0 ? 1 : 2);
                        Miss();
                    }
                );

                // The release times are JumpSpeed * 1.2 and JumpSpeed * 1.4, which are 0.42 s and
                // 0.49 s at the default 0.35. They are measured from the start of trapS, so input
                // comes back before the shake-scale step ends.
                trapS.InsertCallback(TrapType == 0 ? JumpSpeed * 1.2f : JumpSpeed * 1.4f, 
                    () => {
                        _isBack = false;
                    }
                );

                trapS.Append(
                    _curRoler.transform.DOShakeScale(0.3f, 0.4f, 3)
                );

                trapS.Play();
                break;
            // Sugar: the pickup is resolved at 75% of the hop, 0.26 s at the default speed, so it
            // happens as the roler lands. The tile is cleared before the sugar is counted.
            case 3:
                RolerContent.transform.DOJump(nextP, _isSuper ? 10 : 5, 1, JumpSpeed);
                Sequence sugerS = DOTween.Sequence();
                sugerS.Pause();
                sugerS.InsertCallback(JumpSpeed * 0.75f, () =>
                {
                    MapManager.get.CubeClear(targetIndex);

                    if (isShake)
                    {
                        EatSuger(nextP, 2, isShake);
                        MapManager.get.TrapDestory(targetIndex);
                        Shake();
                    }
                    else
                    {
                        EatSuger(nextP, _isSuper ? 2 : 1);
                        MapManager.get.SugerEffect(targetIndex);
                    }
                });
                sugerS.Play();
                break;
            // Special tile: in scenes 0 and 2 it starts a flight after the hop, and in scene 1 it
            // starts the sleigh bell sequence. For any other scene index the tile only moves the
            // map index.
            case 4:
                if (_isFly)
                {
                    RolerContent.transform.DOJump(nextP, _isSuper ? 10 : 5, 1, JumpSpeed);
                    return;
                }

                Sequence spS = DOTween.Sequence();
                spS.Pause();
                if (GameDataManager.gameParam.curSenceIndex == 0 || GameDataManager.gameParam.curSenceIndex == 2)
                {
                    // _isFly is set at once, before the hop ends, so input, combo and power gains
                    // stop immediately. super_End shrinks a super roler back first, and the
                    // badge's pending fade is killed.
                    _isFly = true;
                    super_End();
                    GameDataManager.gameParam.maxFly++;

                    ComboContent.GetComponent<CanvasGroup>().DOKill();
                    spS.Append(RolerContent.transform.DOJump(nextP, _isSuper ? 10 : 5, 1, JumpSpeed));
                    spS.InsertCallback(JumpSpeed * 0.75f, () =>
                    {
                        if (GameDataManager.gameParam.isSound)
                        {
                            AudioController.Instance.SoundPlay("VFX_Item", 0.8f, 1f, 0.1f);
                        }
                        _curRoler.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                        MapManager.get.SPEffect(targetIndex, RolerContent.transform);
                    });
                    // The flight starts only when the landing hop finishes, from that tile's
                    // position.
                    spS.OnComplete(() =>
                    {
                        fly_Begin(nextP);
                    });
                    spS.Play();
                }
                // Unlike the flight branch, the jump here runs outside spS. spS only carries the
                // timed callback and a 0.4 s pad before bell_Begin.
                if (GameDataManager.gameParam.curSenceIndex == 1)
                {
                    // A sleigh that is already running is stopped first. The new one starts after
                    // the hop callback at 0.26 s plus the 0.4 s pad, about 0.66 s in total.
                    StopBell();
                    GameDataManager.gameParam.maxBell++;
                    RolerContent.transform.DOJump(nextP, _isSuper ? 10 : 5, 1, JumpSpeed);
                    spS.InsertCallback(JumpSpeed * 0.75f, () =>
                    {
                        if (GameDataManager.gameParam.isSound)
                        {
                            AudioController.Instance.SoundPlay("VFX_Item", 0.8f, 1f, 0.1f);
                        }
                        MapManager.get.SPEffect(targetIndex, RolerContent.transform);
                    });
                    spS.AppendInterval(0.4f);
                    spS.OnComplete(() =>
                    {
                        bell_Begin();
                    });
                    spS.Play();
                }
                break;
            // Super tile: _isSuper is set before the hop, so this hop already uses the super
            // height 10. super_Begin runs at the end of superS, right after the 0.26 s callback,
            // since nothing else gives the sequence a longer length.
            case 5:
                if (_isFly)
                {
                    RolerContent.transform.DOJump(nextP, _isSuper ? 10 : 5, 1, JumpSpeed);
                    return;
                }
                //站上特殊方塊
                _isSuper = true;
                // Resetting the counter to 0 lets Update count even in the short time before
                // super_Begin sets the -1 sentinel.
                _curSuperTime = 0;

                GameDataManager.gameParam.maxBig++;

                RolerContent.transform.DOJump(nextP, _isSuper ? 10 : 5, 1, JumpSpeed);
                Sequence superS = DOTween.Sequence();
                superS.Pause();
                superS.InsertCallback(JumpSpeed * 0.75f, () =>
                {
                    if (GameDataManager.gameParam.isSound)
                    {
                        AudioController.Instance.SoundPlay("VFX_Item", 0.7f, 1f, 0);
                    }
                    MapManager.get.SPEffect(targetIndex, RolerContent.transform);
                });
                superS.AppendCallback(super_Begin);
                superS.Play();
                break;

        }

        // A hop that lands on a tile is a combo hit and charges the power bar.
        if (!isSp && (type == 0 || type == 3))
        {
            // Combo runs before PowerUp, so a first hit sets fever to 0 before the power for that
            // level is added.
            Combo();
            PowerUp();
        }

        //判斷是否轉方向
        switch (RLW)
        {
            // R and L face the roler forward, and W turns it 180 degrees on y so that it faces
            // back.
            case "R":
                _curRoler.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                break;
            case "L":
                _curRoler.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                break;
            case "W":
                _curRoler.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                break;

        }
    }
    #endregion

    /// <summary>
    /// Number of landed hops in a row. Miss clears it through initCombo.
    /// </summary>
    private int combo;
    /// <summary>
    /// Fever level from 0 to feverMax. It rises by one on each hit after the first.
    /// </summary>
    private int fever;
    /// <summary>
    /// Power bar value from 0 to magicPowerMax. Reaching the maximum triggers a flight in PowerUp,
    /// and initCombo leaves it unchanged, so progress survives a miss.
    /// </summary>
    private float magicPower;
    public GameObject PowerBanner;
    public GameObject PowerBannerBG;
    public GameObject PowerContent;
    public GameObject ComboContent;
    public GameObject MissContent;
    public GameObject FireP;
    /// <summary>
    /// Resets combo and fever to 0, hides the badge, stops its tweens and the bar flash, then
    /// reapplies the fever 0 colours through feverUp.
    /// </summary>
    private void initCombo()
    {
        ComboContent.GetComponent<CanvasGroup>().DOKill();
        ComboContent.GetComponent<CanvasGroup>().alpha = 0;
        ComboContent.transform.DOKill();
        PowerBannerBG.GetComponent<Image>().DOKill();

        combo = 0;
        fever = 0;

        feverUp();
    }
    /// <summary>
    /// Ignored during the tutorial, while flying, or while stopped. Hit 1 shows the badge at fever
    /// 0, and each later hit raises fever up to 4, so hit 5 reaches fever 4.
    /// </summary>
    private void Combo()
    {
        if (inGuid != 0)
        {
            return;
        }
        if (_isFly)
        {
            return;
        }

        if (!_isStart)
        {
            return;
        }

        combo++;
        if (combo == 1)
        {
            ComboContent.SetActive(true);
            fever = 0;
            feverUp();
        }
        else
        {
            if (fever != feverMax)
            {
                fever++;
                feverUp();
            }
        }
    }

    /// <summary>
    /// Adds power by fever level: 0.25, 0.75, 1.4, 2 and 2.5. Example: hits 1 to 5 add 0.25 + 0.75
    /// + 1.4 + 2 + 2.5 = 6.9, then each later hit adds 2.5, so an unbroken run fills the bar on hit
    /// 43.
    /// </summary>
    private void PowerUp()
    {
        if (inGuid != 0)
        {
            return;
        }

        if (_isFly)
        {
            return;
        }

        if (!_isStart)
        {
            return;
        }

        if (fever == 0)
        {
            magicPower += 0.25f;
        }

        if (fever == 1)
        {
            magicPower += 0.75f;
        }

        if (fever == 2)
        {
            magicPower += 1.4f;
        }

        if (fever == 3)
        {
            magicPower += 2f;
        }

        if (fever == 4)
        {
            magicPower += 2.5f;
        }

        // The fill is the plain ratio, so 50 power shows a half bar.
        PowerBanner.GetComponent<Image>().fillAmount = magicPower / magicPowerMax;

        // Pulses the badge and flashes the bar background. Alpha starts at (100 + (1 + fever) * 10
        // + fill * 100) / 255 and eases after 0.1 s to (100 + fill * 100) / 255, so at fever 4 and
        // half power it goes from 200/255 to 150/255.
        if (combo > 0)
        {
            ComboContent.GetComponent<CanvasGroup>().DOKill();
            ComboContent.GetComponent<CanvasGroup>().alpha = 1;
            ComboContent.transform.DOKill();
            ComboContent.transform.DOScale(0.185f + fever * 0.005f, 0.08f);
            ComboContent.transform.DOScale(0.18f, 0.065f).SetDelay(0.1f);

            PowerBannerBG.GetComponent<Image>().DOKill();
            PowerBannerBG.GetComponent<Image>().color =
                new Color(_curFeverColor.r, 
                _curFeverColor.g, 
                _curFeverColor.b,
                (100  + (1 + fever) * 10 + ((magicPower / magicPowerMax) * 100)) / 255);
            PowerBannerBG.GetComponent<Image>().DOColor(
                new Color(_curFeverColor.r,
                _curFeverColor.g,
                _curFeverColor.b,
                (100 + (magicPower / magicPowerMax) * 100) / 255), 0.065f)
                .SetDelay(0.1f);

        }

        // A full bar resets power, counts a flight and sets _isFly at once. The launch waits 0.35
        // * 1.2 = 0.42 s, past the current 0.35 s hop, and the bar then drains over the flight
        // time.
        if (combo > 0 && magicPower >= magicPowerMax)
        {
            magicPower = 0;
            GameDataManager.gameParam.maxFly++;
            _isFly = true;
            super_End();
            // The shared Start_Text label is reused for the notice and set back to white when its
            // fade ends, so GameStart and the tutorial find it in its normal colour.
            PowerContent.transform.DOShakeScale(0.7f, 0.4f, 15).SetDelay(JumpSpeed * 0.5f).OnPlay(()=>{
                TipPanel.transform.Find("Start_Text").GetComponent<Text>().text = "Power Max!";
                TipPanel.transform.Find("Start_Text").GetComponent<Text>().fontSize = 100;
                TipPanel.transform.Find("Start_Text").GetComponent<Text>().color = Color.yellow;
                TipPanel.transform.Find("Start_Text").gameObject.SetActive(true);
                TipPanel.transform.Find("Start_Text").transform.localScale = Vector3.zero;
                TipPanel.transform.Find("Start_Text").transform.DOScale(1.0f,0.3f).SetEase(Ease.OutCirc);
            }).OnComplete(()=>{
                TipPanel.transform.Find("Start_Text").GetComponent<Text>().DOFade(0,0.5f).OnComplete(()=>{
                    TipPanel.transform.Find("Start_Text").gameObject.SetActive(false);
                    TipPanel.transform.Find("Start_Text").GetComponent<Text>().color = Color.white;
                });
            });

            MUtils.Instance.DoBeforeTime(MUtils.DefTag, JumpSpeed * 1.2f, (int a, int b) =>
            {
                // The flight starts from the tile at CurIndex, which is the tile just landed on.
                Vector3 V = MapManager.get.MapV4Data[MapManager.get.CurIndex];
                _curRoler.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                Instantiate(VFX_SP,RolerContent.transform.position, Quaternion.identity,transform);
                float flyTime = fly_Begin(V);
                if (GameDataManager.gameParam.isSound)
                {
                    AudioController.Instance.SoundPlay("VFX_Item", 0.8f, 1f, 0.1f);
                }
                PowerBanner.GetComponent<Image>().DOFillAmount(0, flyTime);
                PowerBannerBG.GetComponent<Image>().DOFade(100 / 255.0f,flyTime + 0.1f);
            });
        }
        else
        {
            // Without a full bar the badge fades after 1 s plus 0.7 s and then Miss resets the
            // combo, so a pause of more than about 1.7 s ends the combo. The next PowerUp kills
            // this fade before it finishes.
            ComboContent.GetComponent<CanvasGroup>().DOFade(0, 0.7f).SetDelay(1).OnComplete(() =>
            {
                Miss();
            });
        }
    }

    /// <summary>
    /// Applies the colour set for the current fever level. The bar background gets the same tint at
    /// alpha 100/255, while _curFeverColor keeps alpha 1 for PowerUp's flashes. The fire effect
    /// shows only at fever 4.
    /// </summary>
    private void feverUp()
    {
        Color C = Color.white;
        switch (fever)
        {
            case 0:
                _curFeverColor = fever_0;
                C = Color.black;

                FireP.SetActive(false);
                break;
            case 1:
                _curFeverColor = fever_1;
                C = Color.black;
                FireP.SetActive(false);
                break;
            case 2:
                _curFeverColor = fever_2;
                C = Color.gray;
                FireP.SetActive(false);
                break;
            case 3:
                _curFeverColor = fever_3;
                C = Color.gray;
                FireP.SetActive(false);
                break;
            case 4:
                _curFeverColor = fever_4;
                C = Color.red;
                FireP.SetActive(true);
                break;
        }
        ComboContent.GetComponent<Image>().color = _curFeverColor;
        ComboContent.GetComponent<Outline>().effectColor = C;

        _curFeverColor.a = 100 / 255.0f;
        PowerBannerBG.GetComponent<Image>().color = _curFeverColor;
        _curFeverColor.a = 1;
    }

    /// <summary>
    /// Does nothing when the combo is 0. Otherwise it resets the combo, pops the Miss label to
    /// scale 0.21 over 0.45 s, then hides the label and shows the badge again at scale 0, so it
    /// stays invisible until the next hit rescales it.
    /// </summary>
    private void Miss()
    {
        if (combo == 0)
        {
            return;
        }
        initCombo();
        MissContent.transform.localScale = Vector3.zero;
        MissContent.SetActive(true);
        MissContent.transform.DOScale(0.21f, 0.45f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            MissContent.SetActive(false);
            ComboContent.SetActive(true);
        });
        ComboContent.SetActive(false);
        ComboContent.transform.localScale = Vector3.zero;
    }

    #region < 幸福之翼 >

    /// <summary>
    /// FlyReady gives the number of tiles; the roler moves that many CubeSize steps ahead in one
    /// arc 55 high lasting 0.12 s per tile. Each CubeSize covered calls FlyUpdate, and once the
    /// roler is within one tile of the target fly_End runs, only once thanks to isDown. The
    /// duration is returned so the caller can drain the bar: 20 tiles give 2.4 s.
    /// </summary>
    private float fly_Begin(Vector4 nextP)
    {
        float tileCount = MapManager.get.FlyReady() ;
        nextP.x += tileCount * MapManager.get.CubeSize;

        float beginX = RolerContent.transform.position.x;
        bool isDown = false;

        if (GameDataManager.gameParam.curSenceIndex == 2)
        {
            ROLE_SP[1].SetActive(true);
        }
        else
        {
            ROLE_SP[0].SetActive(true);
        }

        // With OutQuad easing most of the distance is covered early, so FlyUpdate calls come
        // fastest at the start of the flight.
        RolerContent.transform.DOJump(nextP, 55, 1, tileCount * 0.12f).SetEase(Ease.OutQuad).OnUpdate(() =>
        {
            if (!isDown)
            {
                if ((RolerContent.transform.position.x - beginX) >= MapManager.get.CubeSize)
                {
                    MapManager.get.FlyUpdate();
                    beginX += MapManager.get.CubeSize;
                }
                if (nextP.x - beginX <= MapManager.get.CubeSize)
                {
                    MapManager.get.FlyUpdate();
                    isDown = true;
                    fly_End();
                }
            }
        });
        return tileCount * 0.12f;
    }

    /// <summary>
    /// Ends super state only if the roler is still larger than default, clears _isFly, shows a star
    /// burst, hides both flight props, and resets the combo after the badge has faded for 1.7 s.
    /// </summary>
    private void fly_End()
    {

        if (_curRoler.transform.localScale.z > RoleSize_Def)
        {
            super_End();
        }
        _isFly = false;
        Instantiate(VFX_SP, RolerContent.transform.position, Quaternion.identity, transform);

        ROLE_SP[0].SetActive(false);
        ROLE_SP[1].SetActive(false);

        ComboContent.GetComponent<CanvasGroup>().DOFade(0, 0.7f).SetDelay(1).OnComplete(() =>
        {
            initCombo();
        });
    }

    /// <summary>
    /// Revival used in scene 2: the roler appears 60 units above the point JSQReady returns and
    /// drops to y 0 in 0.6 s, after which JSQ_End clears the flight flag.
    /// </summary>
    private void JSQ_Begin()
    {
        Vector4 nextP = MapManager.get.JSQReady();
        // Raised here and cleared by JSQ_End, so IsSantaCome reads true during the drop.
        _isSantaCome = true;
        nextP.y = 60;
        Instantiate(VFX_JSQ, nextP, Quaternion.identity, transform);

        RolerContent.transform.localPosition = nextP;

        RolerContent.transform.DOMoveY(0, 0.6f).OnComplete(() =>
        {
            JSQ_End();
        });

    }
    private void JSQ_End()
    {
        if (_curRoler.transform.localScale.z > RoleSize_Def)
        {
            super_End();
        }
        _isFly = false;
        _isSantaCome = false;
    }
    #endregion

    #region < 超級狀態 >

    /// <summary>
    /// Grows the roler to RoleSize_Super over 0.8 s with an elastic ease after a 0.4 s delay, and
    /// switches to the super jump sound when the tween starts. The -1 sentinel pauses Update's
    /// timer, and the callback starts counting only if no super_End has changed the sentinel in the
    /// meantime.
    /// </summary>
    private void super_Begin()
    {
        _curSuperTime = -1;
        _curRoler.transform.DOScale(RoleSize_Super, 0.8f).SetEase(Ease.OutElastic).SetDelay(0.4f).OnComplete(() =>
        {
            if (_curSuperTime == -1)
            {
                _curSuperTime = 0;
            }
        }).OnStart(() =>
        {
            _curJumpSound = "Jump_Super";
        });
    }
    /// <summary>
    /// Shrinks the roler to default size over 0.8 s. _isSuper, the timer and the jump sound are
    /// reset only if the sentinel is still -2 when the shrink ends, so a super_Begin started during
    /// the shrink keeps super state. Callers also use it outside super state, where it only
    /// rescales.
    /// </summary>
    private void super_End()
    {
        _curSuperTime = -2;
        _curRoler.transform.DOScale(RoleSize_Def, 0.8f).OnComplete(() =>
         {
             if (_curSuperTime == -2)
             {
                 _isSuper = false;
                 _curSuperTime = 0;
                 _curJumpSound = _defJumpSound;
             }
         });

    }
    #endregion

    #region < 特別之願 >

    /// <summary>
    /// Restarts the sleigh: the old sequence is killed, the sleigh is placed far off at z 270,
    /// tilted and swaying, moved along z, then moved to a second spot where it rises, bobs and
    /// leaves. Total length is 0.6 + 2.5 + 0.2 + 1 + 6 * 0.6 + 1 = 8.9 s before bell_End, and
    /// _isSantaCome turns true at 2.05 s.
    /// </summary>
    private void bell_Begin()
    {

        _isSantaCome = false;
        _isBell = true;

        if (_santaS != null)
        {
            _santaS.Kill();
        }
        CurSanta.transform.DOKill();

        CurSanta.transform.localPosition = new Vector3(-20, 60, 270);
        CurSanta.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -20));
        CurSanta.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        CurSanta.SetActive(true);

        // The sway tween is not part of _santaS, so it runs on its own until something kills the
        // sleigh's transform tweens.
        CurSanta.transform.DORotate(new Vector3(0, 0, 20), 0.7f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        _santaS = DOTween.Sequence();
        _santaS.Pause();
        _santaS.Append(
             CurSanta.transform.DOLocalMoveZ(-290, 2.5f).SetEase(Ease.Linear).SetDelay(0.6f).OnComplete(() =>
             {
                 CurSanta.transform.DOKill();

                 CurSanta.SetActive(false);
                 CurSanta.transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
                 CurSanta.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                 CurSanta.transform.localPosition = new Vector3(75.5f, 140, -67.5f);
                 CurSanta.SetActive(true);
             })
        );

        _santaS.InsertCallback(2.05f, () =>
        {
            _isSantaCome = true;
        });

        _santaS.Append(
             CurSanta.transform.DOLocalMoveY(75, 1f).SetEase(Ease.OutBack).SetDelay(0.2f)
        );

        // Six yoyo loops of 0.6 s make the sleigh bob between y 75 and 67 for 3.6 s.
        _santaS.Append(
             CurSanta.transform.DOLocalMoveY(67, 0.6f).SetEase(Ease.InOutSine).SetLoops(6, LoopType.Yoyo)
        );

        _santaS.Append(
             CurSanta.transform.DOLocalMoveX(250, 1f).OnComplete(() =>
             {
                 CurSanta.SetActive(false);
             })
        );
        _santaS.AppendCallback(bell_End);
        _santaS.Play();
    }

    /// <summary>
    /// Clears both flags when the sequence ends normally; StopBell clears them early.
    /// </summary>
    private void bell_End()
    {
        _isBell = false;
        _isSantaCome = false;
    }

    /// <summary>
    /// Only acts while a bell is running. If the sleigh is visible, its sequence is killed and it
    /// is sent up to y 220. If it is hidden, only the flags are cleared and _santaS keeps running
    /// until its own bell_End.
    /// </summary>
    private void StopBell()
    {
        if (!_isBell)
        {
            return;
        }

        _isSantaCome = false;
        _isBell = false;

        if (_santaS != null)
        {
            if (CurSanta.activeSelf)
            {
                _santaS.Kill();
                CurSanta.transform.DOKill();

                CurSanta.transform.DOLocalMoveY(220, 0.7f).SetEase(Ease.InBack);
            }
        }
    }

    #endregion

    #region < 提示資訊 >

    /// <summary>
    /// Starts the tutorial at step 1: the game panel fades in, all joystick overlays are hidden,
    /// and ShowTips_Guid_DO_RLW shows the overlay for the current joystick type with Left
    /// highlighted.
    /// </summary>
    private void ShowTips_Guid()
    {
        GamePanel.GetComponent<CanvasGroup>().alpha = 0;
        GamePanel.SetActive(true);
        GamePanel.GetComponent<CanvasGroup>().DOFade(1, 0.5f).SetDelay(0.2f);

        TipPanel.transform.Find("Joy_A").gameObject.SetActive(false);
        TipPanel.transform.Find("Joy_B").gameObject.SetActive(false);
        TipPanel.transform.Find("Joy_C").gameObject.SetActive(false);
        TipPanel.transform.Find("Joy_D").gameObject.SetActive(false);

        inGuid = 1;
        ShowTips_Guid_DO_RLW("Left");
        MapManager.get.ShowCubeTip(0);
        TipPanel.transform.Find("Start_Text").gameObject.SetActive(true);
        TipPanel.transform.Find("Start_Text").GetComponent<Text>().fontSize = 80;
        TipPanel.transform.Find("Start_Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Tip_1"];
    }

    /// <summary>
    /// Swaps the prompt text after 0.3 s and builds an endless highlight on the named button. The
    /// fade or scale yoyos 4 times at 0.5 s each, 2 s per round, after a 0.8 s start delay, until
    /// HideTips kills it. rwl must be Left, Right or Center because it is also used as a child
    /// name.
    /// </summary>
    private void ShowTips_Guid_DO_RLW(string rwl)
    {
        switch (rwl){
            case "Left":
                MUtils.Instance.DoBeforeTime(MUtils.DefTag, 0.3f, (int a, int b) =>
                {
                    TipPanel.transform.Find("Start_Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Tip_1"];
                });
                break;
            case "Right":
                MUtils.Instance.DoBeforeTime(MUtils.DefTag, 0.3f, (int a, int b) =>
                {
                    TipPanel.transform.Find("Start_Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Tip_2"];
                });
                break;
            case "Center":
                MUtils.Instance.DoBeforeTime(MUtils.DefTag, 0.3f, (int a, int b) =>
                {
                    TipPanel.transform.Find("Start_Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Tip_3"];
                });
                break;
        }
        // Alpha of the dimmed buttons; the button being taught is raised to 1.
        float _FadeNumber = 0.4f;

        switch (GameDataManager.gameParam.joystickType)
        {
            case 0:
                TipPanel.transform.Find("Joy_A").Find("Left").transform.GetComponent<Image>().color = Color.clear;
                TipPanel.transform.Find("Joy_A").Find("Center").transform.GetComponent<Image>().color = Color.clear;
                TipPanel.transform.Find("Joy_A").Find("Right").transform.GetComponent<Image>().color = Color.clear;
                TipPanel.transform.Find("Joy_A").Find("Left").transform.GetComponent<CanvasGroup>().alpha = _FadeNumber;
                TipPanel.transform.Find("Joy_A").Find("Center").transform.GetComponent<CanvasGroup>().alpha = _FadeNumber;
                TipPanel.transform.Find("Joy_A").Find("Right").transform.GetComponent<CanvasGroup>().alpha = _FadeNumber;
                TipPanel.transform.Find("Joy_A").Find("Left").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Game_Left"];
                TipPanel.transform.Find("Joy_A").Find("Center").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Game_Back"];
                TipPanel.transform.Find("Joy_A").Find("Right").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Game_Right"];
                // Every button is dimmed first and only the target is raised, so earlier
                // highlights never stay visible.
                TipPanel.transform.Find("Joy_A").Find(rwl).transform.GetComponent<CanvasGroup>().alpha = 1;
                TipPanel.transform.Find("Joy_A").gameObject.SetActive(true);
                if (_guidS == null)
                {
                    _guidS = DOTween.Sequence();
                }
                else
                {
                    _guidS.Kill();
                }
                _guidS = DOTween.Sequence();
                _guidS.Pause();
                _guidS.SetDelay(0.8f);
                if (rwl == "Left")
                {
                    _guidS.Append(
                        TipPanel.transform.Find("Joy_A").Find("Left").transform.GetComponent<Image>().DOFade(0.4f, 0.5f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo)
                    );
                }

                if (rwl == "Center")
                {
                    _guidS.Append(
                        TipPanel.transform.Find("Joy_A").Find("Center").transform.GetComponent<Image>().DOFade(0.4f, 0.5f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo)
                    );
                }

                if (rwl == "Right")
                {
                    _guidS.Append(
                        TipPanel.transform.Find("Joy_A").Find("Right").transform.GetComponent<Image>().DOFade(0.4f, 0.5f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo)
                    );
                }
                _guidS.SetLoops(-1);
                _guidS.Play();
                break;
            // Type 1 has no left or right labels. Left and Right fade their whole CanvasGroup down
            // to 0.1, while Center fades only its image.
            case 1:
                TipPanel.transform.Find("Joy_B").gameObject.SetActive(true);
                TipPanel.transform.Find("Joy_B").Find("Center").gameObject.SetActive(true);
                
                TipPanel.transform.Find("Joy_B").Find("Center").transform.GetComponent<Image>().color = Color.clear;
                
                TipPanel.transform.Find("Joy_B").Find("Center").transform.GetComponent<CanvasGroup>().alpha = _FadeNumber;
                TipPanel.transform.Find("Joy_B").Find("Left").transform.GetComponent<CanvasGroup>().alpha = _FadeNumber;
                TipPanel.transform.Find("Joy_B").Find("Right").transform.GetComponent<CanvasGroup>().alpha = _FadeNumber;
                
                TipPanel.transform.Find("Joy_B").Find("Center").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Game_Back"];

                if (_guidS == null)
                {
                    _guidS = DOTween.Sequence();
                }
                else
                {
                    _guidS.Kill();
                }
                _guidS = DOTween.Sequence();
                _guidS.Pause();
                _guidS.SetDelay(0.8f);

                if (rwl == "Left")
                {
                    TipPanel.transform.Find("Joy_B").Find("Left").transform.GetComponent<CanvasGroup>().alpha = 1;
                    _guidS.Append(
                        TipPanel.transform.Find("Joy_B").Find("Left").transform.GetComponent<CanvasGroup>().DOFade(0.1f, 0.5f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo)
                    );
                }

                if (rwl == "Center")
                {
                    TipPanel.transform.Find("Joy_B").Find("Center").transform.GetComponent<CanvasGroup>().alpha = 1;

                    _guidS.Append(
                        TipPanel.transform.Find("Joy_B").Find("Center").transform.GetComponent<Image>().DOFade(0.4f, 0.5f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo)
                    );
                }

                if (rwl == "Right")
                {
                    TipPanel.transform.Find("Joy_B").Find("Right").transform.GetComponent<CanvasGroup>().alpha = 1;

                    _guidS.Append(
                        TipPanel.transform.Find("Joy_B").Find("Right").transform.GetComponent<CanvasGroup>().DOFade(0.1f, 0.5f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo)
                    );
                }
                _guidS.SetLoops(-1);
                _guidS.Play();
                break;
            // Type 2 highlights Center by scaling it to 1.15 instead of fading it, so its scale is
            // reset to 1 first.
            case 2:
                TipPanel.transform.Find("Joy_C").gameObject.SetActive(true);
                TipPanel.transform.Find("Joy_C").Find("Left").gameObject.SetActive(true);
                TipPanel.transform.Find("Joy_C").Find("Right").gameObject.SetActive(true);

                TipPanel.transform.Find("Joy_C").Find("Left").transform.GetComponent<Image>().color = Color.clear;
                TipPanel.transform.Find("Joy_C").Find("Right").transform.GetComponent<Image>().color = Color.clear;

                TipPanel.transform.Find("Joy_C").Find("Center").transform.GetComponent<CanvasGroup>().alpha = _FadeNumber;
                TipPanel.transform.Find("Joy_C").Find("Left").transform.GetComponent<CanvasGroup>().alpha = _FadeNumber;
                TipPanel.transform.Find("Joy_C").Find("Right").transform.GetComponent<CanvasGroup>().alpha = _FadeNumber;
                TipPanel.transform.Find("Joy_C").Find("Center").transform.localScale = Vector3.one;
                TipPanel.transform.Find("Joy_C").Find("Left").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Game_Left"];
                TipPanel.transform.Find("Joy_C").Find("Right").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Game_Right"];

                if (_guidS == null)
                {
                    _guidS = DOTween.Sequence();
                }
                else
                {
                    _guidS.Kill();
                }
                _guidS = DOTween.Sequence();
                _guidS.Pause();
                _guidS.SetDelay(0.8f);

                if (rwl == "Left")
                {
                    TipPanel.transform.Find("Joy_C").Find("Left").transform.GetComponent<CanvasGroup>().alpha = 1;

                    _guidS.Append(
                        TipPanel.transform.Find("Joy_C").Find("Left").transform.GetComponent<Image>().DOFade(0.4f, 0.5f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo)
                    );
                }

                if (rwl == "Center")
                {
                    TipPanel.transform.Find("Joy_C").Find("Center").transform.GetComponent<CanvasGroup>().alpha = 1;

                    _guidS.Append(
                        TipPanel.transform.Find("Joy_C").Find("Center").DOScale(1.15f, 0.5f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo)
                    );
                }

                if (rwl == "Right")
                {
                    TipPanel.transform.Find("Joy_C").Find("Right").transform.GetComponent<CanvasGroup>().alpha = 1;

                    _guidS.Append(
                        TipPanel.transform.Find("Joy_C").Find("Right").transform.GetComponent<Image>().DOFade(0.4f, 0.5f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo)
                    );
                }
                _guidS.SetLoops(-1);
                _guidS.Play();
                break;
            // Type 3 works on the Joy_D overlay, and for Center it fades the whole group down to
            // 0.1.
            case 3:
                TipPanel.transform.Find("Joy_D").gameObject.SetActive(true);
                TipPanel.transform.Find("Joy_C").Find("Left").gameObject.SetActive(true);
                TipPanel.transform.Find("Joy_C").Find("Right").gameObject.SetActive(true);

                TipPanel.transform.Find("Joy_D").Find("Left").transform.GetComponent<Image>().color = Color.clear;
                TipPanel.transform.Find("Joy_D").Find("Right").transform.GetComponent<Image>().color = Color.clear;

                TipPanel.transform.Find("Joy_D").Find("Center").transform.GetComponent<CanvasGroup>().alpha = _FadeNumber;
                TipPanel.transform.Find("Joy_D").Find("Left").transform.GetComponent<CanvasGroup>().alpha = _FadeNumber;
                TipPanel.transform.Find("Joy_D").Find("Right").transform.GetComponent<CanvasGroup>().alpha = _FadeNumber;
                TipPanel.transform.Find("Joy_D").Find("Left").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Game_Left"];
                TipPanel.transform.Find("Joy_D").Find("Right").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Game_Right"];

                if (_guidS == null)
                {
                    _guidS = DOTween.Sequence();
                }
                else
                {
                    _guidS.Kill();
                }
                _guidS = DOTween.Sequence();
                _guidS.Pause();
                _guidS.SetDelay(0.8f);

                if (rwl == "Left")
                {
                    TipPanel.transform.Find("Joy_D").Find("Left").transform.GetComponent<CanvasGroup>().alpha = 1;

                    _guidS.Append(
                        TipPanel.transform.Find("Joy_D").Find("Left").transform.GetComponent<Image>().DOFade(0.4f, 0.5f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo)
                    );
                }

                if (rwl == "Center")
                {
                    TipPanel.transform.Find("Joy_D").Find("Center").transform.GetComponent<CanvasGroup>().alpha = 1;

                    _guidS.Append(
                        TipPanel.transform.Find("Joy_D").Find("Center").GetComponent<CanvasGroup>().DOFade(0.1f, 0.5f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo)
                    );
                }

                if (rwl == "Right")
                {
                    TipPanel.transform.Find("Joy_D").Find("Right").transform.GetComponent<CanvasGroup>().alpha = 1;

                    _guidS.Append(
                        TipPanel.transform.Find("Joy_D").Find("Right").transform.GetComponent<Image>().DOFade(0.4f, 0.5f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo)
                    );
                }
                _guidS.SetLoops(-1);
                _guidS.Play();
                break;
        }
    }

    /// <summary>
    /// Tutorial steps in order: 1 needs L, 2 R, 3 W, 4 R, 5 L. A correct move advances the step and
    /// moves the highlight; a wrong one returns false, so JumpTo ignores it. Step 5 also starts the
    /// Ready / GO countdown, and step 6 lets any move through and ends the tutorial by setting 0.
    /// </summary>
    private bool ShowTips_Guid_Judge(string rwl)
    {
        bool returnValue = false;
        switch (inGuid)
        {
            // Outside the tutorial every direction is accepted and nothing changes.
            case 0:
                returnValue = true;
                break;
            case 1:
                if (rwl == "L")
                {
                    MapManager.get.ShowCubeTip(inGuid);
                    returnValue = true;
                    inGuid = 2;
                    ShowTips_Guid_DO_RLW("Right");
                    TipPanel.transform.Find("Start_Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Tip_0"];
                }
                else
                {
                    returnValue = false;
                }
                break;

            case 2:
                if (rwl == "R")
                {
                    MapManager.get.ShowCubeTip(inGuid);
                    returnValue = true;
                    inGuid = 3;
                    ShowTips_Guid_DO_RLW("Center");
                    TipPanel.transform.Find("Start_Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Tip_0"];
                }
                else
                {
                    returnValue = false;
                }
                break;

            case 3:
                if (rwl == "W")
                {
                    MapManager.get.ShowCubeTip(inGuid);
                    returnValue = true;
                    inGuid = 4;
                    ShowTips_Guid_DO_RLW("Right");
                    TipPanel.transform.Find("Start_Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Tip_0"];
                }
                else
                {
                    returnValue = false;
                }
                break;

            case 4:
                if (rwl == "R")
                {
                    MapManager.get.ShowCubeTip(inGuid);
                    returnValue = true;
                    inGuid = 5;
                    ShowTips_Guid_DO_RLW("Left");
                    TipPanel.transform.Find("Start_Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Tip_0"];
                }
                else
                {
                    returnValue = false;
                }
                break;

            case 5:
                if (rwl == "L")
                {
                    HideTips();
                    returnValue = true;
                    inGuid = 6;
                    TipPanel.transform.Find("Start_Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Tip_0"];
                    // The callback's count argument picks the text: 1 shows Ready, 2 shows GO and
                    // 3 hides the label. Big5 languages use font size 80, others 200.
                    MUtils.Instance.DoBeforeTime(MUtils.DefTag, 0.9f, (int count, int max) =>
                    {
                        TipPanel.transform.Find("Start_Text").gameObject.SetActive(true);
                        string s = "";
                        switch (count)
                        {
                            case 1:
                                s = TextDataManager.Instance.TextDict["Game_Ready"];
                                break;
                            case 2:
                                s = TextDataManager.Instance.TextDict["Game_GO"];
                                break;
                            case 3:
                                s = "";
                                TipPanel.transform.Find("Start_Text").gameObject.SetActive(false);
                                break;
                        }
                        TipPanel.transform.Find("Start_Text").GetComponent<Text>().fontSize = MUtils.Instance.isLanguageBig5(GameDataManager.gameParam.language) ? 80 : 200;
                        TipPanel.transform.Find("Start_Text").GetComponent<Text>().text = s;
                    },3);
                }
                else
                {
                    returnValue = false;
                }
                break;

            // The move that ends the tutorial is accepted, and because inGuid is now 0, JumpTo
            // marks the run as started on that same call.
            case 6:
                inGuid = 0;
                returnValue = true;
                break;
        }
        return returnValue;
    }

    /// <summary>
    /// Start of a run without the tutorial: the game panel fades in and the overlay for the current
    /// joystick type shows its labels with no highlight.
    /// </summary>
    private void ShowTips_Static()
    {
        GamePanel.GetComponent<CanvasGroup>().alpha = 0;
        GamePanel.SetActive(true);
        GamePanel.GetComponent<CanvasGroup>().DOFade(1, 0.4f).SetDelay(0.2f);

        TipPanel.transform.Find("Joy_A").gameObject.SetActive(false);
        TipPanel.transform.Find("Joy_B").gameObject.SetActive(false);
        TipPanel.transform.Find("Joy_C").gameObject.SetActive(false);
        TipPanel.transform.Find("Joy_D").gameObject.SetActive(false);

        switch (GameDataManager.gameParam.joystickType)
        {
            case 0:
                TipPanel.transform.Find("Joy_A").Find("Left").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Game_Left"];
                TipPanel.transform.Find("Joy_A").Find("Center").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Game_Back"];
                TipPanel.transform.Find("Joy_A").Find("Right").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Game_Right"];
                TipPanel.transform.Find("Joy_A").Find("Left").transform.GetComponent<Image>().color = Color.clear;
                TipPanel.transform.Find("Joy_A").Find("Center").transform.GetComponent<Image>().color = Color.clear;
                TipPanel.transform.Find("Joy_A").Find("Right").transform.GetComponent<Image>().color = Color.clear;
                TipPanel.transform.Find("Joy_A").gameObject.SetActive(true);
                break;
            case 1:
                TipPanel.transform.Find("Joy_B").Find("Center").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Game_Back"];
                TipPanel.transform.Find("Joy_B").gameObject.SetActive(true);
                TipPanel.transform.Find("Joy_B").Find("Center").transform.GetComponent<Image>().color = Color.clear;
                TipPanel.transform.Find("Joy_B").Find("Center").gameObject.SetActive(true);
                TipPanel.transform.Find("Joy_B").Find("Left").GetComponent<CanvasGroup>().alpha = 1;
                TipPanel.transform.Find("Joy_B").Find("Right").GetComponent<CanvasGroup>().alpha = 1;
                break;
            case 2:
                TipPanel.transform.Find("Joy_C").Find("Left").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Game_Left"];
                TipPanel.transform.Find("Joy_C").Find("Right").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Game_Right"];
                TipPanel.transform.Find("Joy_C").gameObject.SetActive(true);
                TipPanel.transform.Find("Joy_C").Find("Center").GetComponent<CanvasGroup>().alpha = 1;
                TipPanel.transform.Find("Joy_C").Find("Center").transform.DOScale(1, 0.1f);
                TipPanel.transform.Find("Joy_C").Find("Left").transform.GetComponent<Image>().color = Color.clear;
                TipPanel.transform.Find("Joy_C").Find("Right").transform.GetComponent<Image>().color = Color.clear;
                TipPanel.transform.Find("Joy_C").Find("Left").gameObject.SetActive(true);
                TipPanel.transform.Find("Joy_C").Find("Right").gameObject.SetActive(true);
                break;
            case 3:
                TipPanel.transform.Find("Joy_C").Find("Left").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Game_Left"];
                TipPanel.transform.Find("Joy_C").Find("Right").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["Game_Right"];
                TipPanel.transform.Find("Joy_D").gameObject.SetActive(true);
                TipPanel.transform.Find("Joy_D").Find("Center").GetComponent<CanvasGroup>().alpha = 1;
                TipPanel.transform.Find("Joy_D").Find("Left").transform.GetComponent<Image>().color = Color.clear;
                TipPanel.transform.Find("Joy_D").Find("Right").transform.GetComponent<Image>().color = Color.clear;
                TipPanel.transform.Find("Joy_D").Find("Left").gameObject.SetActive(true);
                TipPanel.transform.Find("Joy_D").Find("Right").gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Called when the tutorial's final step begins or the first real move is made. It refreshes
    /// the fever colours, removes the map tips, kills the highlight loop and restores every
    /// button's alpha. Type 0 hides its overlay, while types 1 to 3 keep theirs and hide some
    /// children.
    /// </summary>
    private void HideTips()
    {
        feverUp();
        MapManager.get.HideCubeTip();

        if (_guidS != null)
        {
            _guidS.Kill();
            _guidS = null;
        }

        switch (GameDataManager.gameParam.joystickType)
        {
            case 0:
                TipPanel.transform.Find("Joy_A").gameObject.SetActive(false);
                TipPanel.transform.Find("Joy_A").Find("Center").transform.GetComponent<CanvasGroup>().alpha = 1;
                TipPanel.transform.Find("Joy_A").Find("Left").transform.GetComponent<CanvasGroup>().alpha = 1;
                TipPanel.transform.Find("Joy_A").Find("Right").transform.GetComponent<CanvasGroup>().alpha = 1;
                break;
            case 1:
                TipPanel.transform.Find("Joy_B").gameObject.SetActive(true);
                TipPanel.transform.Find("Joy_B").Find("Center").gameObject.SetActive(false);
                TipPanel.transform.Find("Joy_B").Find("Left").transform.GetComponent<CanvasGroup>().alpha = 1;
                TipPanel.transform.Find("Joy_B").Find("Right").transform.GetComponent<CanvasGroup>().alpha = 1;
                TipPanel.transform.Find("Joy_B").Find("Center").transform.GetComponent<CanvasGroup>().alpha = 1;
                break;
            case 2:
                TipPanel.transform.Find("Joy_C").gameObject.SetActive(true);
                TipPanel.transform.Find("Joy_C").Find("Center").transform.DOScale(1, 0.2f);
                TipPanel.transform.Find("Joy_C").Find("Center").transform.GetComponent<CanvasGroup>().alpha = 1;
                TipPanel.transform.Find("Joy_C").Find("Left").transform.GetComponent<CanvasGroup>().alpha = 1;
                TipPanel.transform.Find("Joy_C").Find("Right").transform.GetComponent<CanvasGroup>().alpha = 1;
                TipPanel.transform.Find("Joy_C").Find("Left").transform.GetComponent<Image>().color = Color.clear;
                TipPanel.transform.Find("Joy_C").Find("Right").transform.GetComponent<Image>().color = Color.clear;
                TipPanel.transform.Find("Joy_C").Find("Left").gameObject.SetActive(false);
                TipPanel.transform.Find("Joy_C").Find("Right").gameObject.SetActive(false);
                break;
            case 3:
                TipPanel.transform.Find("Joy_D").gameObject.SetActive(true);
                TipPanel.transform.Find("Joy_D").Find("Center").transform.GetComponent<CanvasGroup>().alpha = 1;
                TipPanel.transform.Find("Joy_D").Find("Left").transform.GetComponent<CanvasGroup>().alpha = 1;
                TipPanel.transform.Find("Joy_D").Find("Right").transform.GetComponent<CanvasGroup>().alpha = 1;
                TipPanel.transform.Find("Joy_D").Find("Left").transform.GetComponent<Image>().color = Color.clear;
                TipPanel.transform.Find("Joy_D").Find("Right").transform.GetComponent<Image>().color = Color.clear;
                TipPanel.transform.Find("Joy_D").Find("Left").gameObject.SetActive(false);
                TipPanel.transform.Find("Joy_D").Find("Right").gameObject.SetActive(false);
                break;
        }
    }
    #endregion

    #region < 死亡處理 >
    /// <summary>
    /// Decides what follows a fall. The first death ever always offers a free revive and clears
    /// isFirst. Later, the one extra life per run is used only from distance 10: with ads allowed
    /// and a reward ad ready, the ad panel shows; otherwise a free revive comes with a 29% chance
    /// (rolls 71 to 99) from distance 20; in every other case the run ends.
    /// </summary>
    private void Over()
    {
        // Scene 1 stops the sleigh first, so it does not keep flying during the end of the run.
        if (GameDataManager.gameParam.curSenceIndex == 1)
        {
            StopBell();
        }

        if (GameDataManager.gameParam.isFirst)
        {
            GameDataManager.gameParam.isFirst = false;
            ShowRelifePanel(true);
        }
        else
        {
            if (_extraLife > 0)
            {
                if (GameDataManager.gameParam.curDis >= 10)
                {
                    // The extra life is used up even when the roll then ends the run, so a second
                    // fall in the same run goes straight to OverSelect.
                    _extraLife--;
                    if (GameDataManager.gameParam.isShowAds && AdServerManager.Instance.isRewardAdReady())
                    {
                        ShowRelifePanel(false);
                    }
                    else
                    {
                        if (UnityEngine.Random.Range(0, 100) > 70 && GameDataManager.gameParam.curDis >= 20)
                        {
                            ShowRelifePanel(true);
                        }
                        else
                        {
                            OverSelect(false);
                        }
                    }
                }
                else
                {
                    OverSelect(false);
                }
            }
            else
            {
                OverSelect(false);
            }
        }
    }

    /// <summary>
    /// isFree shows only the free button; otherwise the ad and quit buttons show. Texts come from
    /// TextDataManager, at size 50 for Big5 languages and 100 otherwise, and scene 2 swaps the
    /// bobbing icon for Image_Icon2.
    /// </summary>
    private void ShowRelifePanel(bool isFree)
    {
        if (GameDataManager.gameParam.isSound)
        {
            AudioController.Instance.SoundPlay("VFX_ShowRelfe", 0.8f, 1f, 0);
        }
        RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("Title_Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["OverPanel_Life_Title"];
        RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("MediaButton").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["OverPanel_Life_Open"];
        RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("CancelButton").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["OverPanel_Life_Quit"];
        RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("FreeButton").Find("Text").GetComponent<Text>().text = TextDataManager.Instance.TextDict["OverPanel_Life_Open"];

        RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("Title_Text").GetComponent<Text>().fontSize = MUtils.Instance.isLanguageBig5(GameDataManager.gameParam.language) ? 50 : 100;
        RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("MediaButton").Find("Text").GetComponent<Text>().fontSize = MUtils.Instance.isLanguageBig5(GameDataManager.gameParam.language) ? 50 : 100;
        RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("CancelButton").Find("Text").GetComponent<Text>().fontSize = MUtils.Instance.isLanguageBig5(GameDataManager.gameParam.language) ? 50 : 100;
        RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("FreeButton").Find("Text").GetComponent<Text>().fontSize = MUtils.Instance.isLanguageBig5(GameDataManager.gameParam.language) ? 50 : 100;

        if (isFree)
        {
            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("MediaButton").gameObject.SetActive(false);
            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("CancelButton").gameObject.SetActive(false);
            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("FreeButton").gameObject.SetActive(true);
        }
        else
        {
            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("MediaButton").gameObject.SetActive(true);
            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("CancelButton").gameObject.SetActive(true);
            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("FreeButton").gameObject.SetActive(false);
        }



        if (GameDataManager.gameParam.curSenceIndex != 2)
        {
            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("Image_Icon").gameObject.SetActive(true);
            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("Image_Icon2").gameObject.SetActive(false);

            // Killing the icon's tweens and resetting its position before a new endless bob keeps
            // repeat calls from stacking loops or drifting.
            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("Image_Icon").transform.DOKill();

            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("Image_Icon").transform.localPosition = new Vector3(0, 20, 0);

            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("Image_Icon").transform.DOLocalMoveY(29.5f, 1.2f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("Image_Icon").gameObject.SetActive(false);
            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("Image_Icon2").gameObject.SetActive(true);

            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("Image_Icon2").transform.DOKill();

            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("Image_Icon2").transform.localPosition = new Vector3(0, 20, 0);

            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("Image_Icon2").transform.DOLocalMoveY(29.5f, 1.2f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
        }

        RelivePanel.GetComponent<CanvasGroup>().alpha = 0;
        // The panel starts transparent and is only activated when the fade begins after 0.4 s.
        RelivePanel.GetComponent<CanvasGroup>().DOFade(1, 0.4f).SetDelay(0.40f).OnStart(() =>
        {
            RelivePanel.SetActive(true);
        });

    }

    //廣告觀看結束
    private void RewardAdOver(bool isAll)
    {

        // isAll true revives: outside scene 2 the roler restarts in flight from below the current
        // tile, and in scene 2 it drops in through JSQ_Begin; false ends the run. FreeRelife also
        // comes through here with true.
        if (isAll)
        {
            if (GameDataManager.gameParam.isSound)
            {
                AudioController.Instance.SoundPlay("VFX_Relife", 0.8f, 1f, 0f);
            }
            RelivePanel.SetActive(false);

            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("Image_Icon").transform.DOKill();
            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("Image_Icon2").transform.DOKill();
            RolerContent.transform.DOKill();

            _isStart = true;


            // Fades the roler back in, _Alpha going to 0 over 0.53 s after 0.25 s, undoing the
            // fade-out Drop applied.
            _tempRolerMaterial.DOFloat(0, "_Alpha", JumpSpeed * 1.5f).SetDelay(JumpSpeed * 0.7f);

            super_End();
            if (GameDataManager.gameParam.curSenceIndex != 2)
            {
                _isFly = true;
                GameDataManager.gameParam.maxFly++;
                Vector3 V = MapManager.get.MapV4Data[MapManager.get.CurIndex];
                // Starting 80 units under the tile matches the depth a fall reaches, so the flight
                // arc rises from where the roler disappeared.
                RolerContent.transform.position = new Vector3(V.x, -80, RolerContent.transform.position.z);
                _curRoler.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                fly_Begin(V);
            }
            else
            {

                _isFly = true;
                _curRoler.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                JSQ_Begin();
            }

        }
        else
        {
            OverSelect(false);
        }

    }

    /// <summary>
    /// isRelife true spends the ad revive: it counts adsTime, which rule D unlocks read, and shows
    /// a reward ad whose result goes to RewardAdOver. false ends the run: the roler is destroyed,
    /// the run's sugar goes to addSuger, the map and music stop, and the over panel opens after 0.8
    /// s.
    /// </summary>
    public void OverSelect(bool isRelife)
    {
        if (GameDataManager.gameParam.isSound)
        {
            AudioController.Instance.SoundPlay("Button", 0.6f, 1f, 0f);
        }

        if (isRelife)
        {
            if (GameDataManager.gameParam.isSound)
            {
                AudioController.Instance.SoundPlay("Button", 0.6f, 1f, 0f);
            }
            GameDataManager.gameParam.adsTime++;
            AdServerManager.Instance.ShowAd_Reward(RewardAdOver);
        }
        else
        {
            if (_curRoler)
            {
                Destroy(_curRoler);
                _curRoler = null;
            }

            RelivePanel.SetActive(false);
            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("Image_Icon").transform.DOKill();
            RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find("Image_Icon2").transform.DOKill();

            // The run's sugar total is handed over before MapManager.Over runs.
            GameDataManager.gameParam.addSuger = _curSugerCount;
            MapManager.get.Over();

            GamePanel.GetComponent<CanvasGroup>().DOFade(0, 0.2f).OnComplete(() =>
            {
                GamePanel.SetActive(false);
            });
            _curJumpSound = _defJumpSound;
            if (GameDataManager.gameParam.isMusic)
                AudioController.Instance.BGMStop(2f);
            // The sequence is used only as a 0.8 s timer before ShowOver.
            Sequence S = DOTween.Sequence();
            S.Pause();
            S.SetDelay(0.8f);
            S.AppendCallback(ShowOver);
            S.Play();
        }
    }
    #endregion

    /// <summary>
    /// 免廣告復活
    /// </summary>
    public void FreeRelife()
    {
        // Uses the same revive path as a fully watched ad, with a button sound first.
        if (GameDataManager.gameParam.isSound)
        {
            AudioController.Instance.SoundPlay("Button", 0.6f, 1f, 0f);
        }
        RewardAdOver(true);
    }

    #region < Get.Set >

    public bool IsStart
    {
        get { return _isStart; }
    }



    public bool IsFly
    {
        get { return _isFly; }
    }

    /// <summary>
    /// The setter changes only the flag; the roler's size, the timer and the jump sound stay as
    /// they are.
    /// </summary>
    public bool IsSuper
    {
        get { return _isSuper; }
        set { _isSuper = value; }
    }

    public bool IsBell
    {
        get { return _isBell; }
    }

    public bool IsSantaCome
    {
        get { return _isSantaCome; }
    }

    public int CurState
    {
        get { return _curState; }
    }

    /// <summary>
    /// Returns the table array itself, not a copy, so callers share its contents.
    /// </summary>
    public string[][] AllUnlockParam
    {
        get { return RolerUnlockParam; }
    }

    public string[][] ALLSceneUnlockParam
    {
        get { return SceneUnlockParam; }
    }

    #endregion

    /// <summary>
    /// 遊戲初始化
    /// </summary>
    public void GameStart()
    {
        // Resets every run flag and counter and sets state 1 with _isStart false, so input waits
        // for the opening drop. The extra life is set back to 1 here.
        _isStart = false;
        _curState = 1;
        GameDataManager.gameParam.resetTime++;
        _curSugerCount = 0;
        _curSuperTime = 0;
        _isSuper = false;
        _isBell = false;
        _isSantaCome = false;
        _extraLife = 1;

        GameDataManager.gameParam.curDis = 0;
        GameDataManager.gameParam.addSuger = 0;

        combo = 0;
        fever = 0;
        magicPower = 0;

        // Kills every DOTween tween in the game, including cover, tip and sleigh tweens, so
        // nothing from the previous screen or run can fire into the new one.
        DOTween.KillAll();

        ROLE_SP[0].SetActive(false);
        ROLE_SP[1].SetActive(false);

        initCombo();
        MapManager.get.ChangeColor(0.25f);

        PowerBanner.GetComponent<Image>().fillAmount = 0;
        PowerBannerBG.GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f, 0);

        TipPanel.transform.Find("Start_Text").GetComponent<Text>().color = Color.white;

        Snow.transform.localPosition = Vector3.zero;
        // Scene 0 has no snow and destroys the sleigh; scene 1 starts the snow and creates the
        // sleigh once, hidden until bell_Begin.
        if (GameDataManager.gameParam.curSenceIndex == 0)
        {
            Snow.SetActive(false);
            if (CurSanta != null)
            {
                Destroy(CurSanta);
            }
            CurSanta = null;
        }
        if (GameDataManager.gameParam.curSenceIndex == 1)
        {
            Snow.SetActive(true);
            Snow.transform.GetComponent<ParticleSystem>().Play();
            if (CurSanta == null)
            {
                CurSanta = Instantiate(VFX_Santa, new Vector3(-20, 55, 270), Quaternion.identity, V2Countent.transform);
            }

            CurSanta.SetActive(false);
        }

        RelivePanel.SetActive(false);
        // Scene 2 sets up the sea for play, and the other scenes close it.
        if (GameDataManager.gameParam.curSenceIndex == 2)
            BGManager.get.InitSea(false);
        else
            BGManager.get.CloseSea();
        RolerContent.transform.localScale = Vector3.one;
        // The roler is placed at the start tile from InitAndGetBeginPos, then RolerContent is
        // lifted 300 and dropped back to y 0 in 0.7 s.
        RolerContent.transform.position = MapManager.get.InitAndGetBeginPos();
        RolerContent.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        if (_curRoler)
        {
            Destroy(_curRoler);
            _curRoler = null;
        }

        _curRoler = Instantiate(RolerList[GameDataManager.gameParam.curRoler], RolerContent.transform.position, Quaternion.identity, RolerContent.transform);
        // The roler prefab must have a child named R with a MeshRenderer, whose material carries
        // the _Alpha property that Drop and LateUpdate use.
        _tempRolerMaterial = _curRoler.transform.Find("R").GetComponent<MeshRenderer>().material;
        _tempRolerMaterial.SetFloat("_Alpha", 0);

        // The shadow starts at full table size and peak alpha for the new roler.
        Shadow.transform.localScale = new Vector3(ShadowSizeParam[GameDataManager.gameParam.curRoler], ShadowSizeParam[GameDataManager.gameParam.curRoler], ShadowSizeParam[GameDataManager.gameParam.curRoler]);
        _tempShadowColor.a = ShoadowAlpha;
        _tempShadowMaterial.color = _tempShadowColor;

        _defJumpSound = _curJumpSound = JumpSoundParam[GameDataManager.gameParam.curRoler];
        // curSenceIndex has to be 0, 1 or 2 to index the music table.
        _curThemeMusic = ThemeMusicParam[GameDataManager.gameParam.curSenceIndex];

        if (GameDataManager.gameParam.isMusic)
            AudioController.Instance.BGMPlay(_curThemeMusic, 0.5f, 2f, 2, 0f, 0f);
        else
            AudioController.Instance.BGMPlay(_curThemeMusic, 0f, 0f, 2, 0f, 0f);
        // The camera zooms from 40 to 72 and drops from y 200 to 20 over 0.7 s, matching the
        // roler's drop.
        MCamera.orthographicSize = 40;
        MCamera.DOOrthoSize(72, JumpSpeed * 2);

        MCamera.transform.position = CaramInitPos;
        MCamera.transform.DOMoveY(20, JumpSpeed * 2);
        _tempRolerMaterial.DOFloat(0, "_Alpha", JumpSpeed * 1f);

        Vector3 pos = RolerContent.transform.position;
        pos.y += 300;
        RolerContent.transform.position = pos;
        // The squash starts at 0.35 * 1.95 = 0.68 s, just before the 0.7 s landing.
        _curRoler.transform.DOScaleY(0.8f, 0.15f).SetDelay(JumpSpeed * 1.95f);
        _curRoler.transform.DOScaleX(1.2f, 0.16f).SetDelay(JumpSpeed * 1.95f);
        _curRoler.transform.DOScaleZ(1.2f, 0.16f).SetDelay(JumpSpeed * 1.95f);

        // On landing the input flags are cleared and the run starts. The tutorial follows on the
        // first play ever or after a joystick change, and the plain overlay otherwise.
        RolerContent.transform.DOMoveY(0, JumpSpeed * 2).OnComplete(() =>
        {
            if (GameDataManager.gameParam.isSound)
            {
                AudioController.Instance.SoundPlay(_curJumpSound, 0.8f, 0.8f, 0);
            }

            _curRoler.transform.DOScale(RoleSize_Def, 0.19f).SetDelay(0.16f);
            _isDown = false;
            _isFly = false;
            _isRun = false;
            _isStart = true;




            // JumpTo clears isChangedJoystickType once the tutorial has finished, so the tutorial
            // shows again after each joystick change until it is completed.
            if (GameDataManager.gameParam.isFirst ||
                    GameDataManager.gameParam.isChangedJoystickType
                    )
            {

                ShowTips_Guid();
            }
            else
            {

                TipPanel.transform.Find("Start_Text").gameObject.SetActive(false);
                ShowTips_Static();
            }
        });

        // Asks the ad SDK to preload an interstitial for the given id at the start of every run.
        SOLDANO.Unity.SOLDANO.InterstitialAd.CheckPreloadAd("145");
    }

    public void Restart()
    {
        // Scene 1 puts the snow back at the origin before MapManager prepares the restart.
        if (GameDataManager.gameParam.curSenceIndex == 1)
        {
            Snow.transform.localPosition = Vector3.zero;
        }
        MapManager.get.RestartReady();
    }

    /// <summary>
    /// 掉落
    /// </summary>
    public void Drop(int type, Vector3 nextP)
    {
        // Stops the run and input, then plays the fall. Type 0 arcs 60 high into nextP over 0.84
        // s, and type 1 drops straight to y -80 over 2.1 s. Both fade the roler out except in
        // scene 2 and call Over when they finish. Type 2 only stops the run.
        _isStart = false;
        RolerContent.transform.DOKill();
        switch (type)
        {
            case 0:
                RolerContent.transform.DOJump(nextP, 60f, 1, JumpSpeed * 2.4f).OnComplete(() =>
                {
                    Over();
                });
                if (GameDataManager.gameParam.curSenceIndex != 2)
                {
                    // Fades _Alpha to 1 over 0.35 s after 0.385 s, so the roler disappears during
                    // the second half of the arc.
                    _tempRolerMaterial.DOFloat(1, "_Alpha", JumpSpeed * 1f).SetDelay(JumpSpeed * 1.1f);
                }
                break;
            case 1:
                nextP.y = -80;
                RolerContent.transform.DOJump(nextP, 0, 1, JumpSpeed * 6f).OnComplete(() =>
                {
                    Over();
                });
                if (GameDataManager.gameParam.curSenceIndex != 2)
                {
                    _tempRolerMaterial.DOFloat(1, "_Alpha", JumpSpeed * 1.5f).SetDelay(JumpSpeed * 1.2f);
                }
                break;
            case 2:

                break;
        }
    }

    public void Shake()
    {
        // A 0.17 s rotation shake of the view camera.
        MCamera.DOShakeRotation(0.17f, 1.5f, 10);
    }

    /// <summary>
    /// Spawns the pickup or trap effect at P, then shows count floating sugar labels above the
    /// roler, 0.16 s apart. Each fades in, rises 11 units in 0.4 s and is destroyed. Example: count
    /// 2 starts its second label at 0.16 s. The run total grows by count.
    /// </summary>
    public void EatSuger(Vector3 P, int count = 1, bool isTrap = false)
    {
        Instantiate(isTrap ? VFX_Trap : VFX_Suger, P, Quaternion.identity, transform);
        for (int i = 0; i < count; i++)
        {
            // P is reused as the label's local offset: 45 up at 1.25 times scale in super state,
            // 30 otherwise.
            P = Vector3.zero;
            GameObject _sugerUI = Instantiate(SugerUI_Pref, RolerContent.transform);

            if (_isSuper)
            {
                P.y = 45;
                _sugerUI.transform.localScale = _sugerUI.transform.localScale * 1.25f;
            }
            else
            {
                P.y = 30;
            }

            _sugerUI.transform.localPosition = P;

            _sugerUI.GetComponent<MeshRenderer>().material.DOFade(1, "_TintColor", 0.1f).SetDelay(i * 0.16f);
            _sugerUI.GetComponent<MeshRenderer>().material.DOFade(0, "_TintColor", 0.17f).SetDelay(0.22f + (i * 0.16f));
            _sugerUI.transform.DOLocalMoveY(P.y + 11, 0.4f).SetDelay(i * 0.16f).OnComplete(() =>
            {
                Destroy(_sugerUI);
            });
        }

        _curSugerCount += count;
    }

    public void ButtonJump(string RLW)
    {
        // Public route into JumpTo with a normal jump of one step; all of JumpTo's gates still
        // apply.
        JumpTo(RLW);
    }

    public void Click_COVER_PLAY()
    {
        // Acts only once the cover is ready. The cover roler leaps off, the black panel fades in
        // over 1 s after 1.05 s, and the cover moves down after 0.7 s, switching to state -1 as it
        // starts. When that 1.5 s move ends at 2.2 s the panel is opaque; the cover objects are
        // destroyed, the camera is set to the play view and GameStart runs.
        if (_isStart)
        {
            _defJumpSound = _curJumpSound = JumpSoundParam[GameDataManager.gameParam.curRoler];

            if (GameDataManager.gameParam.isSound)
            {
                AudioController.Instance.SoundPlay(_curJumpSound, 0.7f, 1f, 0);
            }

            AudioController.Instance.BGMStop(1);
            _coverRoler.transform.DOKill();

            Vector3 V = _coverRoler.transform.position;
            V.x -= 40;
            V.y -= 80;
            _coverRoler.transform.DOJump(V, 80f, 1, JumpSpeed * 2.4f);

            BlackCoverPanel.SetActive(true);
            BlackCoverPanel.GetComponent<Image>().DOFade(1f, 1f).SetDelay(JumpSpeed * 3);
            // OnStart sets state -1 only when the delayed move actually begins, so the cover state
            // and its idle loop checks hold for the first 0.7 s.
            _curCover.transform.DOMoveY(-40, 1.5f).OnStart(() =>
            {
                _curState = -1;
            }).SetDelay(JumpSpeed * 2).OnComplete(() =>
            {
                Destroy(_coverRoler);
                _coverRoler = null;
                Destroy(_curCover);
                _curCover = null;
                MCamera.orthographicSize = 72;
                MCamera.transform.rotation = Quaternion.Euler(new Vector3(45, 45, 0));
                GameStart();
                // This fade-out is created after GameStart, whose KillAll would otherwise stop it
                // and leave the black panel covering the screen.
                BlackCoverPanel.GetComponent<Image>().DOFade(0f, 0.6f).SetDelay(0.15f).OnComplete(() =>
                 {
                     BlackCoverPanel.SetActive(false);
                 });
            });
            GameDataManager.gameParam.isFirstRestart = false;
        }
    }

    public void ShowCover()
    {
        // Returns to the cover with the shorter non-first timings and a 2 s fade.
        Cover(false);
    }

    public void ShowSelect(bool isCover = true)
    {
        // Clears the hasNew marker, saves, and enters state 3. From the cover it tweens the camera
        // to the side view; otherwise it snaps the camera there and rebuilds the cover in
        // selection mode.
        GameDataManager.gameParam.hasNew = false;
        GameDataManager.Instance.writeData();
        _curState = 3;
        _isStart = false;

        if (isCover)
        {
            MCamera.DOOrthoSize(36, 0.7f).SetDelay(0.1f);
            MCamera.transform.DORotate(new Vector3(0, 90, 0), 0.7f).SetDelay(0.1f);
        }
        else
        {
            MCamera.transform.DOKill();
            MCamera.orthographicSize = 36;
            MCamera.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
            Cover(false, true);
        }
    }

    public void CloseSelect()
    {
        // Turns the camera back to the cover view over 1 s after 0.2 s, and only then restores
        // state 0, allows play and restarts the idle hop.
        MCamera.DOOrthoSize(72, 1.0f).SetDelay(0.2f);
        MCamera.transform.DORotate(new Vector3(45, 45, 0), 1.0f).SetDelay(0.2f).OnComplete(() =>
        {
            _curState = 0;
            _isStart = true;
            _coverRoler.transform.DOKill();
            _coverRoler.transform.DOJump(_coverRoler.transform.position, 7, 1, JumpSpeed * 0.3f).SetDelay(UnityEngine.Random.Range(1, 3)).SetLoops(-1).OnStepComplete(() =>
            {
                if (GameDataManager.gameParam.isSound)
                {
                    AudioController.Instance.SoundPlay(_curJumpSound, 0.6f, 1f, 0);
                }

                if (_curState != 0)
                {
                    _coverRoler.transform.DOKill();
                }
            });
        });
    }

    public void ChangeRoler(bool isSP = false, bool isCover = false)
    {
        // Replaces the cover roler with the current curRoler under the cover's Roler child, so a
        // cover must exist. isCover places it 200 up with no effect for the drop-in; otherwise a
        // star effect appears, and with isSP the idle hop starts at once.
        if (_coverRoler != null)
        {
            _coverRoler.transform.DOKill();
            Destroy(_coverRoler);
            _coverRoler = null;
        }

        Vector3 pos = _curCover.transform.Find("Roler").transform.position;

        if (isCover)
        {
            pos.y += 200;
        }

        _coverRoler = Instantiate(RolerList[GameDataManager.gameParam.curRoler], pos, Quaternion.identity, _curCover.transform.Find("Roler").transform);
        _coverRoler.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        if (!isCover)
        {
            GameObject starEffect = Instantiate(VFX_SP, pos, Quaternion.identity, transform);

            // A plain change moves the star 19 to the left at 1.25 scale; the isSP version keeps
            // it centred at 1.5 scale.
            if (!isSP)
            {
                pos.y += 5;
                pos.x -= 19;
                starEffect.transform.localPosition = pos;
                starEffect.transform.localScale = Vector3.one * 1.25f;
            }
            else
            {
                pos.y += 5;
                starEffect.transform.localPosition = pos;

                starEffect.transform.localScale = Vector3.one * 1.50f;
                _coverRoler.transform.DOJump(_coverRoler.transform.position, 7, 1, JumpSpeed * 0.3f).SetDelay(UnityEngine.Random.Range(1, 3)).SetLoops(-1).OnStepComplete(() =>
                {
                    if (GameDataManager.gameParam.isSound)
                    {
                        AudioController.Instance.SoundPlay(_curJumpSound, 0.6f, 1f, 0);
                    }

                    if (_curState != 0)
                    {
                        _coverRoler.transform.DOKill();
                    }
                });
            }
        }
    }

    public void SelectPlay()
    {
        // Forces the cover-ready state so that Click_COVER_PLAY goes ahead when called from
        // selection.
        _curState = 0;
        _isStart = true;
        Click_COVER_PLAY();
    }

    public void ShowOver()
    {
        UIManager.Instance.pushPanel(UIPanelType.OverPanel);
    }

    #region < 禮物盒 >

    //禮物盒Icon
    public GameObject GiftBox_Pref;
    /// <summary>
    /// 收到禮物
    /// </summary>
    public void GetGift()
    {
        // Counts the gift and reports the running total as count_gift to the ad SDK's event
        // tracker. The gift box drops in 0.8 s, shakes, and bursts at 1.8 s, and the gift timer
        // destroys it after 5 s.
        GameDataManager.gameParam.gift_time++;
        Dictionary<string, string> E_DATA = new Dictionary<string, string>();
        E_DATA.Add("count_gift", GameDataManager.gameParam.gift_time.ToString());
        SOLDANO.Unity.SOLDANO.EventTracker.Track("gift_get", E_DATA);

        GameObject gb = Instantiate(GiftBox_Pref, transform);

        //禮物盒移動動畫
        gb.transform.DOScaleY(0.8f, 0.15f).SetDelay(0.8f);
        // The squash is set for 0.8 s, timed to the moment the 0.8 s drop ends.
        gb.transform.DOScaleX(1.2f, 0.16f).SetDelay(0.8f);
        gb.transform.DOScaleZ(1.2f, 0.16f).SetDelay(0.8f);
        gb.transform.DOLocalMoveY(45, 0.8f).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (GameDataManager.gameParam.isSound)
            {
                AudioController.Instance.SoundPlay("VFX_GiftBoxDown", 0.6f, 1f, 0);
            }

            gb.transform.DOScale(1f, 0.19f).SetDelay(0.15f);
            gb.transform.DOScale(0.8f, 0.15f).SetDelay(0.7f).OnComplete(() => { });
            gb.transform.DOScale(1.15f, 0.15f).SetDelay(0.9f);

            gb.transform.DOShakePosition(0.5f, 0.4f, 10, 90, false, true).SetDelay(0.5f).OnComplete(() =>
            {
                Destroy(gb.transform.Find("Cube").gameObject);
                gb.transform.Find("EX").GetComponent<ParticleSystem>().Play();
            });
        });

        MUtils.Instance.DoBeforeTime("gift", 5f, (int a, int b) =>
        {
            Destroy(gb);
        });

    }

    #endregion

    #region < 成就檢查 >
    public void CheckRolerUnlock()
    {
        // Walks all 28 rules and tests only entries marked '0' in RolerConfig. Rule A writes '1'
        // into RolerConfig directly; B, C and D only set hasNew when met and leave RolerConfig
        // unchanged. The data is saved either way. Example: with curSuger 60, entries 1 (20) and 2
        // (50) raise hasNew.
        bool canUnlock = false;
        for (int i = 0; i < RolerUnlockParam.Length; i++)
        {
            canUnlock = false;
            if (GameDataManager.gameParam.RolerConfig[i] == '0')
            {
                switch (get.AllUnlockParam[i][0])
                {
                    case "E":
                        break;
                    case "A":
                        canUnlock = true;
                        // Strings cannot be changed in place, so the character is replaced by
                        // Remove followed by Insert.
                        string s = GameDataManager.gameParam.RolerConfig;
                        s = s.Remove(i, 1);
                        s = s.Insert(i, "1");
                        GameDataManager.gameParam.RolerConfig = s;
                        break;
                    case "B":
                        if (GameDataManager.gameParam.curSuger >= int.Parse(get.AllUnlockParam[i][1]))
                        {
                            canUnlock = true;
                        }
                        break;
                    case "C":
                        if (GameDataManager.gameParam.maxDis >= int.Parse(get.AllUnlockParam[i][1]))
                        {
                            canUnlock = true;
                        }
                        break;
                    case "D":
                        // Rule D also passes whenever ads are turned off.
                        if (GameDataManager.gameParam.adsTime >= int.Parse(get.AllUnlockParam[i][1]) || !GameDataManager.gameParam.isShowAds )
                        {
                            canUnlock = true;
                        }
                        break;
                }
            }
            if (canUnlock)
            {
                GameDataManager.gameParam.hasNew = true;
            }
        }
        GameDataManager.Instance.writeData();
    }

    //檢查成就
    public void CheckAchievements()
    {
        // Does nothing unless the game server is working. Each threshold unlocks its achievement
        // only when the reported progress is 0, so repeated calls do not unlock it again. Any new
        // unlock sets hasNewAchievement and plays a notification.
        if (!GameServerManager.Instance.IsWorking)
        {
            return;
        }
        bool isNew = false;

        #region < 距離成就 >
        if (GameDataManager.gameParam.maxDis >= 50)
        {
            if (GameServerManager.Instance.GetAchievementProgress("ACHIEVEMENT_ID_DIS_50") == 0)
            {
                GameServerManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_DIS_50");
                isNew = true;
            }
        }
        if (GameDataManager.gameParam.maxDis >= 100)
        {
            if (GameServerManager.Instance.GetAchievementProgress("ACHIEVEMENT_ID_DIS_100") == 0)
            {
                GameServerManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_DIS_100");
                isNew = true;
            }
        }
        if (GameDataManager.gameParam.maxDis >= 200)
        {
            if (GameServerManager.Instance.GetAchievementProgress("ACHIEVEMENT_ID_DIS_200") == 0)
            {
                GameServerManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_DIS_200");
                isNew = true;
            }
        }
        if (GameDataManager.gameParam.maxDis >= 500)
        {
            if (GameServerManager.Instance.GetAchievementProgress("ACHIEVEMENT_ID_DIS_500") == 0)
            {
                GameServerManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_DIS_500");
                isNew = true;
            }
        }
        if (GameDataManager.gameParam.maxDis >= 1000)
        {
            if (GameServerManager.Instance.GetAchievementProgress("ACHIEVEMENT_ID_DIS_1000") == 0)
            {
                GameServerManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_DIS_1000");
                isNew = true;
            }
        }

        #endregion

        #region < 糖果成就 >

        if (GameDataManager.gameParam.maxSuger >= 100)
        {
            if (GameServerManager.Instance.GetAchievementProgress("ACHIEVEMENT_ID_SUGER_0100") == 0)
            {
                GameServerManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_SUGER_0100");
                isNew = true;
            }
        }

        if (GameDataManager.gameParam.maxSuger >= 500)
        {
            if (GameServerManager.Instance.GetAchievementProgress("ACHIEVEMENT_ID_SUGER_0500") == 0)
            {
                GameServerManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_SUGER_0500");
                isNew = true;
            }
        }

        if (GameDataManager.gameParam.maxSuger >= 1000)
        {
            if (GameServerManager.Instance.GetAchievementProgress("ACHIEVEMENT_ID_SUGER_1000") == 0)
            {
                GameServerManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_SUGER_1000");
                isNew = true;
            }
        }

        if (GameDataManager.gameParam.maxSuger >= 2000)
        {
            if (GameServerManager.Instance.GetAchievementProgress("ACHIEVEMENT_ID_SUGER_2000") == 0)
            {
                GameServerManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_SUGER_2000");
                isNew = true;
            }
        }

        #endregion

        #region < 角色統計 >

        // Counts the '1' characters in RolerConfig to get the number of unlocked rolers.
        int curRolerUnlockNum = 0;
        for (int i = 0; i < GameDataManager.gameParam.RolerConfig.Length; i++)
        {
            curRolerUnlockNum += GameDataManager.gameParam.RolerConfig[i] == '1' ? 1 : 0;
        }
        if (curRolerUnlockNum >= 5)
        {
            if (GameServerManager.Instance.GetAchievementProgress("ACHIEVEMENT_ID_ROLE_5") == 0)
            {
                GameServerManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_ROLE_5");
                isNew = true;
                // A store review is requested when the 5-roler achievement unlocks, and again at
                // 15.
                UM_ReviewController.RequestReview();
            }
        }
        if (curRolerUnlockNum >= 10)
        {
            if (GameServerManager.Instance.GetAchievementProgress("ACHIEVEMENT_ID_ROLE_10") == 0)
            {
                GameServerManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_ROLE_10");
                isNew = true;
            }
        }
        if (curRolerUnlockNum >= 15)
        {
            if (GameServerManager.Instance.GetAchievementProgress("ACHIEVEMENT_ID_ROLE_15") == 0)
            {
                GameServerManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_ROLE_15");
                isNew = true;
                UM_ReviewController.RequestReview();
            }
        }

        #endregion

        #region < 滑翔成就 >

        if (GameDataManager.gameParam.maxFly >= 50)
        {
            if (GameServerManager.Instance.GetAchievementProgress("ACHIEVEMENT_ID_FLY_50") == 0)
            {
                GameServerManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_FLY_50");
                isNew = true;
            }
        }

        #endregion

        #region < 變身成就 >

        if (GameDataManager.gameParam.maxBig >= 50)
        {
            if (GameServerManager.Instance.GetAchievementProgress("ACHIEVEMENT_ID_BIG_50") == 0)
            {
                GameServerManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_BIG_50");
                isNew = true;
            }
        }

        #endregion

        #region < 重新開始成就 >

        if (GameDataManager.gameParam.resetTime >= 100)
        {
            if (GameServerManager.Instance.GetAchievementProgress("ACHIEVEMENT_ID_RESTART_100") == 0)
            {
                GameServerManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_RESTART_100");
                isNew = true;
            }
        }

        #endregion

        if (isNew)
        {
            GameDataManager.gameParam.hasNewAchievement = true;
            if (GameDataManager.gameParam.isSound)
            {
                AudioController.Instance.SoundPlay("Notification_Smooth", 0.6f, 1f, 0);
            }
        }
    }

    #endregion
}
