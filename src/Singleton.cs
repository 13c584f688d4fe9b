using UnityEngine;

/// <summary>
/// The scene's one T, found on first use and kept until it is destroyed; T need not inherit from this.
/// </summary>
public class Singleton<T> where T : Object
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)Object.FindObjectOfType(typeof(T));
            }
            return instance;
        }
    }
}
