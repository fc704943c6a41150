/*
 * Creates a controller of type T on a new GameObject named after T and placed under a given
 * parent, and keeps the added component in a static field that Instance returns.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 控制器基类脚本。
/// </summary>
/// <remarks>
/// 未使用接口，没有抽象类，为了调用简单。
/// </remarks>
public class BaseController<T> : MonoBehaviour where T : Component
{
    // 控制器的实例。
    private static T _instance;
    public static T Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// 初始化方法。
    /// </summary>
    public static T Start(Transform lfTransform)
    {
        // 游戏对象名称。
        GameObject objController = new GameObject(typeof(T).Name);
        // 设置父对象。
        objController.transform.SetParent(lfTransform);

        // Each call replaces the stored component, and Instance stays null until Start has run.
        _instance = objController.AddComponent<T>();
        
        return _instance;
    }
}
