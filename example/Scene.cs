// The host's part of the game (Unity can't run here): lays out the scene that the scripts expect,
// with blank placeholders in place of the engine scene, and registers what the stand-ins serve.
using System;
using SA.CrossPlatform;
using SA.CrossPlatform.InApp;
using UnityEngine;

public static class Scene
{
    // The ids that GameManager.CheckAchievements asks the game center for.
    public static readonly string[] Achievements = {
        "ACHIEVEMENT_ID_DIS_50", "ACHIEVEMENT_ID_DIS_100", "ACHIEVEMENT_ID_DIS_200", "ACHIEVEMENT_ID_DIS_500",
        "ACHIEVEMENT_ID_DIS_1000", "ACHIEVEMENT_ID_SUGER_0100", "ACHIEVEMENT_ID_SUGER_0500", "ACHIEVEMENT_ID_SUGER_1000",
        "ACHIEVEMENT_ID_SUGER_2000", "ACHIEVEMENT_ID_ROLE_5", "ACHIEVEMENT_ID_ROLE_10", "ACHIEVEMENT_ID_ROLE_15",
        "ACHIEVEMENT_ID_FLY_50", "ACHIEVEMENT_ID_BIG_50", "ACHIEVEMENT_ID_RESTART_100"
    };

    /// <summary>
    /// Picks the build and the system language, then lays out the scene. GameManager.Start runs on
    /// the first frame.
    /// </summary>
    public static GameManager Layout(GameManager.VersionType version, SystemLanguage language = SystemLanguage.English)
    {
        // iPhone plugin functions don't exist here, so every mobile build runs as Android.
        bool desktop = version == GameManager.VersionType.PC || version == GameManager.VersionType.WP;
        Application.platform = desktop ? RuntimePlatform.WindowsPlayer : RuntimePlatform.Android;
        Application.systemLanguage = language;

        UM_StandIn.RegisterProduct("removeads_01", 1.99, "Remove Ads", UM_ProductType.NonConsumable);
        UM_StandIn.RegisterProduct("candy_300", 0.99, "300 Candy", UM_ProductType.Consumable);
        UM_StandIn.RegisterProduct("candy_900", 1.99, "900 Candy", UM_ProductType.Consumable);
        UM_StandIn.RegisterProduct("candy_3000", 4.99, "3000 Candy", UM_ProductType.Consumable);
        foreach (string id in Achievements)
        {
            UM_StandIn.RegisterAchievement(id);
        }

        GameObject camera = new GameObject("MCamera");
        camera.tag = "MainCamera";
        new GameObject("Canvas");

        CoverPanel cover = Panel<CoverPanel>("UIPanel/CoverPanel");
        for (int i = 0; i < 28; i++)
        {
            cover.Select_RolerContent.transform.Find(i.ToString());
        }
        for (int i = 0; i < 3; i++)
        {
            cover.MapSelectPanel.transform.Find("ButtonView/" + i);
        }
        Into(cover.SelectPanel, cover.Select_RolerContent, cover.Select_SugerInfoPanel, cover.Select_BuySugerContent);
        OverPanel over = Panel<OverPanel>("UIPanel/OverPanel");
        over.ShowRolerArr = new Sprite[28];
        over.ShowCubeArr = new Sprite[3];
        Host.FillPlaceholders(over);
        Into(over.MediaPanel, over.MediaBasePanel, over.MediaText, over.MediaTitle.gameObject, over.MediaOK.gameObject,
            over.MediaCancel.gameObject, over.MediaImageA, over.MediaImageB);

        GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
        game.curVersionType = version;
        game.MCamera = camera.AddComponent<Camera>();
        game.RolerList = new GameObject[28];
        game.ROLE_SP = new GameObject[2];
        game.VFX_Suger = Effect("VFX_Suger");
        game.VFX_SP = Effect("VFX_SP");
        game.VFX_Trap = Effect("VFX_Trap");
        game.VFX_JSQ = Effect("VFX_JSQ");
        Host.FillPlaceholders(game);
        Host.FillPlaceholders(new GameObject("BGManager").AddComponent<BGManager>());
        Host.FillPlaceholders(new GameObject("MapManager").AddComponent<MapManager>());
        new GameObject("Debug_Fps").AddComponent<Debug_Fps>();
        new GameObject("GameRoot").AddComponent<GameRoot>();
        return game;
    }

    // A panel prefab: a placeholder object with the panel's component, registered under its path.
    static T Panel<T>(string path) where T : BasePanel
    {
        GameObject prefab = Host.NewPrefab(typeof(T).Name);
        T panel = prefab.AddComponent<T>();
        prefab.AddComponent<CanvasGroup>();
        Host.FillPlaceholders(panel);
        Host.RegisterPrefab(path, prefab);
        return panel;
    }

    // Moves a panel's placeholders into the dialog that the panel opens and closes, as the scene nests them.
    static void Into(GameObject dialog, params GameObject[] parts)
    {
        foreach (GameObject part in parts)
        {
            part.transform.SetParent(dialog.transform, false);
        }
    }

    // An effect prefab that cleans itself up once its particles end.
    static GameObject Effect(string name)
    {
        GameObject prefab = Host.NewPrefab(name);
        prefab.AddComponent<AutoDestructParticleSystem>();
        return prefab;
    }
}
