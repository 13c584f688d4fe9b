using UnityEngine;

public class Gunner : MonoBehaviour
{
    /// <summary>
    /// The bullets fired.
    /// </summary>
    public int nBullet_cnt;
}
