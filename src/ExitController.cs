/*
 * Shows a localized quit-confirmation dialog and reports play time as a tracked event. init must
 * run first, because it picks the prompt and button texts from the system language and sets the
 * flag that lets Update read keys. Escape shows or hides the dialog, and OnGUI draws it centered
 * on screen. Its buttons go to ExitR, which either hides the dialog or tracks the session length
 * and quits. Home tracks the session length without quitting, and the object survives scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static SOLDANO.Unity.SOLDANO;

public class ExitController : Singleton_Normal<ExitController>
{
    /// <summary>
    /// Stays false until init runs, so Update ignores all keys before the texts are set.
    /// </summary>
    private bool _isInstanced = false;
    private bool _isTryEixt = false;
    private string _ts ;
    private string _ts_OK;
    private string _ts_NO;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {
        if(!_isInstanced)
        {
            return;
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Each Escape release flips the flag, so a second press hides an open dialog.
            _isTryEixt = !_isTryEixt;
        }

        if (Input.GetKeyUp(KeyCode.Home))
        {
            this.TrackExit();
        }
    }

    void OnGUI()
    {
        if (_isTryEixt)
        {
            int width = Screen.width;
            int height = Screen.height;
            
            // These assignments change the shared skin itself. Font sizes scale with screen width
            // using integer division; for example, a 1100-pixel-wide screen gives box text 50 and
            // button text 52.
            GUI.skin = GameManager.get.mySkin;
            GUI.skin.box.fontSize = width / 22;
            GUI.skin.button.fontSize = width/ 21;

            float bw = width / 2.5f;
            int bh = height / 3;

            // Centers the group on screen: on a 1000×600 screen the box is 400 by 200 with its
            // corner at (300, 200).
            float bx = (width - bw) / 2;
            int by = (height - bh) / 2;

            GUI.BeginGroup(new Rect(bx, by, bw, bh));
            GUI.Box(new Rect(0, 0, bw, bh), _ts);

            // Each button is one third of the box wide and sits on one side of the box's center
            // with a 30-pixel gap, at 1/1.7 of the box height. Coordinates are relative to the
            // group.
            if (GUI.Button(new Rect(bw / 2 - bw / 3 - 30, bh / 1.7f, bw / 3, bh / 3.3f), _ts_OK))
            {
                ExitR(true);
            }

            if (GUI.Button(new Rect(bw / 2 + 30, bh / 1.7f, bw / 3, bh / 3.3f), _ts_NO))
            {
                ExitR(false);
            }

            GUI.EndGroup();
        }
    }

    private void ExitR(bool Result)
    {
        // Confirming hides the dialog and records the play time before Application.Quit.
        if (Result)
        {
            _isTryEixt = false;
            this.TrackExit();
            Application.Quit();
        }
        else
        {
            _isTryEixt = false;
        }
    }

    private void TrackExit()
    {
        Dictionary<string, string> Parameters = new Dictionary<string, string>();
        // Counts the whole seconds since GameDataManager.gameParam.curTime, rounded to an int; a
        // curTime 90.6 seconds ago gives "91". curTime must hold a parsable date, because its
        // default "null" makes DateTime.Parse throw.
        Parameters.Add("time_game", Convert.ToInt32( DateTime.Now.Subtract(DateTime.Parse(GameDataManager.gameParam.curTime)).TotalSeconds ).ToString());
        SOLDANO.Unity.SOLDANO.EventTracker.Track("game_time", Parameters);
        print("本次游戏时间:" + Parameters["time_game"]);
    }

    public void init()
    {
        _ts = "Quit the game?";
        _ts_OK = "YES";
        _ts_NO = "NO";

        // The English texts set above stay in place for any language not listed. Chinese and
        // ChineseSimplified share the same texts.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
                _ts = "确认要退出么？";
                _ts_OK = "退出";
                _ts_NO = "取消";
                break;
            case SystemLanguage.ChineseSimplified:
                _ts = "确认要退出么？";
                _ts_OK = "退出";
                _ts_NO = "取消";
                break;
            case SystemLanguage.ChineseTraditional:
                _ts = "確認要退出嗎？";
                _ts_OK = "確認";
                _ts_NO = "取消";
                break;
            case SystemLanguage.Japanese:
                _ts = "閉じるませんか？";
                _ts_OK = "はい";
                _ts_NO = "いいえ";
                break;
            case SystemLanguage.Russian:
                _ts = "Выходить из игры？";
                _ts_OK = "да";
                _ts_NO = "нет";
                break;
            case SystemLanguage.Portuguese:
                _ts = "Tem certeza de que quer sair do jogo?";
                _ts_OK = "Sim";
                _ts_NO = "Não";
                break;
            case SystemLanguage.Spanish:
                _ts = "¿Salir del juego?";
                _ts_OK = "SÍ";
                _ts_NO = "NO";
                break;
            case SystemLanguage.Greek:
                _ts = "κλείστε το παιχνίδι;";
                _ts_OK = "Ναί";
                _ts_NO = "όχι";
                break;
            case SystemLanguage.German:
                _ts = "Spiel verlassen?";
                _ts_OK = "JA";
                _ts_NO = "NEIN";
                break;
            case SystemLanguage.Korean:
                _ts = "게임 종료 여부？";
                _ts_OK = "확인";
                _ts_NO = "취소";
                break;
            case SystemLanguage.French:
                _ts = "Quitter le jeu?";
                _ts_OK = "Oui";
                _ts_NO = "Non";
                break;
            case SystemLanguage.English:
                _ts = "Quit the game?";
                _ts_OK = "YES";
                _ts_NO = "NO";
                break;
            default:
                _ts = "Quit the game?";
                _ts_OK = "YES";
                _ts_NO = "NO";
                break;
        }
        // Set last, so Update starts handling keys only once all three texts exist.
        _isInstanced = true;
    }
}
