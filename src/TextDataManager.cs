/*
 * Loads localized UI strings once, on first access to Instance, from a Resources JSON file chosen
 * by GameDataManager.gameParam.language, falling back to the EN file. Each entry's Type becomes a
 * TextDict key, and IsLoaded tells whether either file was found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TextDataManager
{
    /// <summary>
    /// Created lazily on first access. The language is read only then, so a later language change
    /// does not reload the strings.
    /// </summary>
    private static TextDataManager _instance = null;

    public Dictionary<string, string> TextDict;

    bool isLoaded = false;
    public bool IsLoaded { get { return isLoaded; } }


    #region Json Object Models
    /// <summary>
    /// Layout JsonUtility expects: an object whose infoList array holds Type and Text pairs.
    /// </summary>
    [Serializable]
    public class JsonObjectModel
    {
        public JsonArrayModel[] infoList;
    }

    [Serializable]
    public class JsonArrayModel
    {
        public string Type;
        public string Text;
    }
    #endregion


    #region public methods

    public static TextDataManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new TextDataManager();

            return TextDataManager._instance;
        }
    }

    private TextDataManager()
    {
        ParseTextJson();
    }
    #endregion


    #region local functions
    /// <summary>
    /// Function parses the data from JSON file and stores it in the structure which has defined above.
    /// </summary>
    void ParseTextJson()
    {
        if (TextDict == null)
        {
            TextDict = new Dictionary<string, string>();
        }
        // For language "FR" this loads Data/LocalizedText_FR.
        TextAsset textJsonFile = Resources.Load<TextAsset>("Data/LocalizedText_" + GameDataManager.gameParam.language);
        if (textJsonFile == null)
        {
            textJsonFile = Resources.Load<TextAsset>("Data/LocalizedText_EN");
        }
        if (textJsonFile != null)
        {
            JsonObjectModel jsonModel = JsonUtility.FromJson<JsonObjectModel>(textJsonFile.text.ToString());
            foreach (JsonArrayModel model in jsonModel.infoList) {
                // Dictionary.Add throws ArgumentException if two entries share the same Type.
                TextDict.Add(model.Type, model.Text);
            }
            isLoaded = true;
        }
        else {
            // TextDict stays empty, so callers indexing it, such as OverPanel, throw
            // KeyNotFoundException.
            isLoaded = false;
            Debug.Log("Can not find Localized Text");
        }
    }
    #endregion
}
