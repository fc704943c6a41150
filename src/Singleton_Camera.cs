/*
 * A generic MonoBehaviour singleton base. Instance returns an existing T found in the scene, or
 * creates a new GameObject carrying T, names it after the type and parents it to the main camera.
 * After any instance is destroyed or the app quits, a static flag makes Instance return null for
 * the rest of the run. Static fields are separate for each closed generic type, so each T has its
 * own instance and flag.
 */
using UnityEngine;

public abstract class Singleton_Camera<T> : MonoBehaviour where T : MonoBehaviour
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
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
                    _instance = new GameObject().AddComponent<T>();
                    _instance.gameObject.name = _instance.GetType().Name;
                    // Needs a camera tagged MainCamera, because Camera.main is null when there is
                    // none.
                    _instance.transform.SetParent(Camera.main.transform);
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

    /// <summary>
    /// This is also true before the first access to Instance, because only the Instance getter sets
    /// _instance.
    /// </summary>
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
    /// Sets the quitting flag too, so once the instance is destroyed Instance returns null instead
    /// of creating a new one.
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
