using System.Collections.Generic;
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    /// <summary>
    /// The sprites of Resources/Sprites by name.
    /// </summary>
    public Dictionary<string, Sprite> Source = new Dictionary<string, Sprite>();

    void Awake()
    {
        foreach (Sprite sprite in Resources.LoadAll<Sprite>("Sprites"))
        {
            Source[sprite.name] = sprite;
        }
    }
}
