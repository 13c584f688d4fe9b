using UnityEngine;

/// <summary>
/// The tower that a Battery powers.
/// </summary>
public class E_tower : MonoBehaviour
{
    void DisableTower()
    {
        gameObject.SetActive(false);
    }
}
