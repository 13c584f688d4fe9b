using UnityEngine;

public class CameraScript : MonoBehaviour
{
    /// <summary>
    /// Whether the camera follows the player; the stage's tutorials turn it off while they move the camera.
    /// </summary>
    public static bool CameraToPlayerActive = true;
}
