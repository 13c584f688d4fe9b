// Stand-in for the iTween tweening library: Hash and FadeTo. A fade is a component on its target that
// moves the alpha of the object's and its children's Text and SpriteRenderer colours over frame time.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    float alpha, time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    /// <summary>A new fade takes over the one running on the same object, from where it is; "time" 0 fades at once.</summary>
    public static void FadeTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.elapsed = 0;
        tween.alpha = Convert.ToSingle(args["alpha"]);
        tween.time = Convert.ToSingle(args["time"]);
        if (tween.time <= 0)
        {
            tween.Fade(target.transform, 1);
            Destroy(tween);
        }
    }

    void Update()
    {
        float share = Math.Min(1, Time.deltaTime / (time - elapsed));
        elapsed += Time.deltaTime;
        Fade(transform, share);
        if (share >= 1)
        {
            Destroy(this);
        }
    }

    void Fade(Transform node, float share)
    {
        foreach (Component component in node.gameObject.components)
        {
            if (component is Text text)
            {
                text.color.a += (alpha - text.color.a) * share;
            }
            else if (component is SpriteRenderer sprite)
            {
                sprite.color.a += (alpha - sprite.color.a) * share;
            }
        }
        node.children.ForEach(child => Fade(child, share));
    }
}
