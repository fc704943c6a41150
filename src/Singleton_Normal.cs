/*
 * Works like Singleton_Camera: Instance finds an existing T in the scene or creates one on a new
 * GameObject named after the type, but leaves it without a parent. After destruction or quitting
 * it returns null. GameServerManager derives from this class.
 */
using UnityEngine;

public abstract class Singleton_Normal<T> : MonoBehaviour where T : MonoBehaviour
{
    #region Singleton Impl

    private static T _instance;
    private static bool applicationIsQuitting = false;
    public static T Instance
    {
        get
        {
            if (applicationIsQuitting)
            {
                return null;
            }
            if (_instance == null)
            {
                // FindObjectOfType searches only active objects, so an inactive T in the scene
                // causes a second instance to be created.
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
                    _instance = new GameObject().AddComponent<T>();
                    _instance.gameObject.name = _instance.GetType().Name;
                }
            }
            return _instance;
        }
    }

    public static bool HasInstance
    {
        get
        {
            return !IsDestroyed;
        }
    }

    public static bool IsDestroyed
    {
        get
        {
            if (_instance == null)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Destroying the instance, for example when a scene unloads, also sets the quitting flag, so
    /// Instance returns null from then on.
    /// </summary>
    protected virtual void OnDestroy()
    {
        _instance = null;
        applicationIsQuitting = true;
    }

    protected virtual void OnApplicationQuit()
    {
        _instance = null;
        applicationIsQuitting = true;
    }
    #endregion
}
