using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A lazily created singleton holding the panel stack. The panel list loads once, in the constructor;
/// each panel is made from its prefab on its first push, under the scene's Canvas, and kept.
/// </summary>
public class UIManager
{
    private static UIManager _instance = null;

    private Dictionary<UIPanelType, string> panelPathDict = new Dictionary<UIPanelType, string>();
    private Dictionary<UIPanelType, BasePanel> panelDict = new Dictionary<UIPanelType, BasePanel>();
    private Stack<BasePanel> panelStack = new Stack<BasePanel>();


    #region Json Object Models
    [Serializable]
    public class JsonObjectModel
    {
        public UIPanelInfo[] infoList;
    }
    #endregion


    #region public methods

    public static UIManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new UIManager();

            return UIManager._instance;
        }
    }

    private UIManager()
    {
        ParsePanelTypeJson();
    }

    /// <summary>
    /// Pauses the panel on top, then enters the given one and puts it on top.
    /// </summary>
    public void pushPanel(UIPanelType panelType)
    {
        if (panelStack.Count > 0)
        {
            panelStack.Peek().onPause();
        }
        BasePanel panel = GetPanel(panelType);
        panel.onEnter();
        panelStack.Push(panel);
    }

    /// <summary>
    /// Exits the panel on top and resumes the one below it, if any.
    /// </summary>
    public void popPanel()
    {
        if (panelStack.Count == 0)
        {
            return;
        }
        panelStack.Pop().onExit();
        if (panelStack.Count > 0)
        {
            panelStack.Peek().onResume();
        }
    }
    #endregion


    #region local functions
    void ParsePanelTypeJson()
    {
        // UIPanelInfo.OnAfterDeserialize fills panelType from panelTypeString.
        TextAsset panelJsonFile = Resources.Load<TextAsset>("UIPanelType");
        JsonObjectModel jsonModel = JsonUtility.FromJson<JsonObjectModel>(panelJsonFile.text);
        foreach (UIPanelInfo info in jsonModel.infoList)
        {
            panelPathDict.Add(info.panelType, info.path);
        }
    }

    /// <summary>
    /// The first call for a type loads its prefab and makes the panel under the Canvas; later calls
    /// return that same panel.
    /// </summary>
    BasePanel GetPanel(UIPanelType panelType)
    {
        BasePanel panel = panelDict.TryGet(panelType);
        if (panel == null)
        {
            GameObject panelPrefab = Resources.Load<GameObject>(panelPathDict[panelType]);
            GameObject panelObj = GameObject.Instantiate(panelPrefab, GameObject.Find("Canvas").transform);
            panel = panelObj.GetComponent<BasePanel>();
            panelDict[panelType] = panel;
        }
        return panel;
    }
    #endregion
}
