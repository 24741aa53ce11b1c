/*
 * Base class that gives each subclass a lazily found static Instance. Awake destroys the
 * GameObject of any extra copy, so one instance per type remains.
 */
using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                // Searches the scene on first access, or after the cached object has been
                // destroyed, since Unity's == null is then true. Logs an error and returns null if
                // none exists.
                instance = (T)FindObjectOfType(typeof(T));
                if (instance == null)
                {
                    Debug.LogError(typeof(T) + "is nothing");
                }
            }

            return instance;
        }
    }

    protected void Awake()
    {
        this.CheckInstance();
    }

    protected bool CheckInstance()
    {
        if( this == Instance )
        {
            return true;
        }
        // Destroys the whole GameObject, not just this component.
        Destroy( this.gameObject );
        return false;
    }
}
