using UnityEngine;

public class Player : MonoBehaviour
{
    public static bool bPlayable = true;

    /// <summary>
    /// The player's death restarts the stage: every InitializeBase in the scene, active or not, is reset.
    /// </summary>
    public void Playerdie()
    {
        foreach (InitializeBase initialize in FindObjectsOfType<InitializeBase>(true))
        {
            initialize.InitializeStart();
        }
    }
}
