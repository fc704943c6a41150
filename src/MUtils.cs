/*
 * A utility singleton whose main part schedules timed callbacks with DOTween sequences. Each
 * sequence is stored in TweenerList under a string tag, so it can be cancelled by that tag. The
 * Instance getter creates the list on first access, so the scheduling and kill methods must be
 * reached through Instance. The rest are small helpers: unique random picks from a range, the
 * angle between two points, a store link and a short system language code.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class MUtils
{
    #region 时间回调队列
    public delegate void CustomFunction_DBT(int count, int max);

    /// <summary>
    /// Passing DefTag as the tag makes DoBeforeTime generate a unique tag from a counter.
    /// DefTagIndex is a double, so the first generated tag is "1" and the next is "2".
    /// </summary>
    public static string DefTag = "DefTag";
    private double DefTagIndex;

    /// <summary>
    /// Pairs a tag with its sequence. Empty is used to overwrite a slot just before the slot is
    /// removed.
    /// </summary>
    private struct SeqEnum
    {
        public static readonly SeqEnum Empty = new SeqEnum();
        public string tag;
        public Sequence seq;
    }
    private List<SeqEnum> TweenerList;
    /**
     * 
     * isRepat
     * false    只有一次调用
     * true     -1
     * int      指定次数
     */
    public string DoBeforeTime(string tag, float duration, CustomFunction_DBT func, bool isRepat = false, bool isNow = false, float firstDelay = 0, bool isfix = false)
    {
        // Bool overload: func receives max = -1 when repeating and 1 otherwise. With isNow,
        // func(1, max) runs at once. For example, a call with duration 2, isRepat false and isNow
        // true gives f(1,1) now and f(2,1) after 2 seconds, so count can go past max. The isfix
        // flag goes to DOTween's SetUpdate as its independent-update flag.
        if (tag == DefTag)
        {
            DefTagIndex++;
            tag = DefTagIndex.ToString();
        }
        var count = 0;
        var max = isRepat ? -1 : 1;
        Sequence sq;
        if (isNow)
        {
            count++;
            func(count, max);
        }
        sq = DOTween.Sequence();
        sq.Pause();
        sq.SetDelay(firstDelay);
        sq.InsertCallback(duration, () =>
        {
            count++;
            func(count, max);
        });
        sq.OnComplete(() =>
        {
            KillDoBeforeTime(tag);
        });
        // A repeating sequence loops forever and is not auto-killed, so it stays in TweenerList
        // until it is killed by tag. A one-time sequence removes its own entry through OnComplete.
        sq.SetLoops(isRepat ? -1 : 0, LoopType.Restart);
        sq.SetAutoKill(!isRepat);
        sq.SetUpdate(isfix);
        sq.Play();
        var sdt = new SeqEnum { tag = tag, seq = sq };
        //将这个开始的动作加入队列
        TweenerList.Add(sdt);
        return tag;
    }
    /// <summary>
    /// Int overload: isRepat is the total number of calls, including the immediate one. For
    /// example, isRepat 3 with isNow gives f(1,3) at once, and then the sequence loops twice more
    /// to give f(2,3) and f(3,3).
    /// </summary>
    public string DoBeforeTime(string tag, float duration, CustomFunction_DBT func, int isRepat, bool isNow = false, float firstDelay = 0, bool isfix = false)
    {
        if (tag == DefTag)
        {
            DefTagIndex++;
            tag = DefTagIndex.ToString();
        }
        var count = 0;
        var max = isRepat;
        Sequence sq;
        if (isNow)
        {
            count++;
            func(count, max);
            // When isRepat is 1 and isNow is set, the immediate call is the only one, so no
            // sequence is created and nothing is added to TweenerList.
            if (count == max)
            {
                return tag;
            }
        }
        sq = DOTween.Sequence();
        sq.Pause();
        sq.SetDelay(firstDelay);
        sq.InsertCallback(duration, () =>
        {
            count++;
            func(count, max);
        });
        sq.OnComplete(() =>
        {
            KillDoBeforeTime(tag);
        });
        // Subtracts the immediate call so the total number of calls still equals isRepat.
        sq.SetLoops(max - (isNow ? 1 : 0));
        sq.SetAutoKill(true);
        sq.SetUpdate(isfix);
        sq.Play();
        var sdt = new SeqEnum { tag = tag, seq = sq };
        //将这个开始的动作加入队列
        TweenerList.Add(sdt);
        return tag;
    }

    //杀死动效
    public void KillDoBeforeTime(string tag)
    {
        // Kills and removes only the first entry with a matching tag. An unknown tag does nothing.
        // OnComplete also calls this, so a finished one-time sequence removes its own entry.
        for (var i = 0; i < TweenerList.Count; i++)
        {
            if (TweenerList[i].tag == tag)
            {
                TweenerList[i].seq.Kill();
                TweenerList[i] = SeqEnum.Empty;
                TweenerList.RemoveAt(i);
                return;
            }
        }
    }

    //杀死所有动效 回调
    public void KillAllDoBeforeTime()
    {
        // Kills every stored sequence, including the endless repeating ones, and then empties the
        // list.
        for (var i = 0; i < TweenerList.Count; i++)
        {
            TweenerList[i].seq.Kill();
            TweenerList[i] = SeqEnum.Empty;
        }
        TweenerList.Clear();
    }

    #endregion

    private static MUtils _instance;
    public static MUtils Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MUtils();
                _instance.TweenerList = new List<SeqEnum>();
            }
            return _instance;
        }
    }
    public string getRandStringByTime()
    {
        string str = Time.realtimeSinceStartup.ToString();
        Debug.Log(str);
        return str;
    }
    public List<int> getRandomIntList(int min, int max, int count, bool isDec = false)
    {
        List<int> ids = new List<int>();
        List<int> targets = new List<int>();
        // The range includes both ends and works in either order. For example, min 3 and max 5
        // give the pool 3, 4 and 5, so a count of 4 returns null.
        int target_count_max = Mathf.Abs(max - min);
        int target_count = 0;
        if (target_count_max + 1 < count)
        {
            return null;
        }
        else
        {
            for (target_count = 0; target_count <= target_count_max; target_count++)
            {
                ids.Add(Mathf.Min(min, max) + target_count);
            }

            for (target_count = 0; target_count < count; target_count++)
            {
                // Unity's integer Random.Range excludes its upper bound. Removing each picked id
                // from the pool prevents duplicates.
                int index = Random.Range(0, ids.Count);
                targets.Add(ids[index]);
                ids.RemoveAt(index);
            }
            // With isDec true the result is sorted ascending. With false the picks are only
            // reversed, so their order stays random.
            if (isDec)
            {
                targets.Sort();
            }
            if (!isDec)
            {
                targets.Reverse();
            }
            return targets;
        }
    }
    public float GetDegree2D(Vector2 p1, Vector2 p2)
    {
        float dx = p2.x - p1.x;
        float dy = p2.y - p1.y;
        // Atan2 returns radians from -π to π, so the result is in degrees from -180 to 180. For
        // example, p2 directly above p1 gives 90.
        float theta = Mathf.Atan2(dy, dx);
        theta *= 180 / Mathf.PI;
        return theta;
    }
    public void OpenStoreURL(string appUrl)
    {
        // appUrl is placed into the link as the value of the id query parameter.
        Application.OpenURL(string.Format("http://play.google.com/store/apps/details?id={0}", appUrl));
    }
    /// <summary>
    /// 获取当前系统的语言
    /// </summary>
    /// <returns></returns>
    public string getSysLanguage()
    {
        // Languages not listed here give "EN". Both Chinese and ChineseSimplified map to "CN", and
        // ChineseTraditional maps to "HK".
        string cur_language = "EN";
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            cur_language = "CN";
        }
        else if(Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            cur_language = "HK";
        }
        else if (Application.systemLanguage == SystemLanguage.Chinese)
        {
            cur_language = "CN";
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            cur_language = "JP";
        }
        else if (Application.systemLanguage == SystemLanguage.Russian)
        {
            cur_language = "RU";
        }
        else if (Application.systemLanguage == SystemLanguage.Portuguese)
        {
            cur_language = "PT";
        }
        else if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            cur_language = "ES";
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            cur_language = "KO";
        }
        else if (Application.systemLanguage == SystemLanguage.German)
        {
            cur_language = "DE";
        }
        else if (Application.systemLanguage == SystemLanguage.French)
        {
            cur_language = "FR";
        }
        else if (Application.systemLanguage == SystemLanguage.Greek)
        {
            cur_language = "EL";
        }
        else
        {
            cur_language = "EN";
        }
        return cur_language;
    }
    /// <summary>
    /// 检测当前语言是否支持大五
    /// </summary>
    /// <returns></returns>
    public bool isLanguageBig5(string sysLanguage)
    {
        // Returns true only for these six codes from getSysLanguage, which are compared
        // case-sensitively.
        if (sysLanguage == "CN" || sysLanguage == "HK"
            || sysLanguage == "JP" || sysLanguage == "KO"
            || sysLanguage == "RU" || sysLanguage == "EL")
        {
            return true;
        }
        return false;
    }
}
