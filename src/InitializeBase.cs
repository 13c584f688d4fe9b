using UnityEngine;

/// <summary>
/// The stage-reset hook: Player.Playerdie calls InitializeStart on every one in the scene.
/// </summary>
public abstract class InitializeBase : MonoBehaviour
{
    public abstract void InitializeStart();
}
