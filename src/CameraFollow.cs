using UnityEngine;

/// <summary>
/// Keeps the camera on the player's x plus an offset; y and z stay where the camera was placed.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public Transform player;
    public float offset = 5f;

    private void LateUpdate()
    {
        Follow();
    }

    /// <summary>
    /// Puts the camera back on the player at once, as after a respawn.
    /// </summary>
    public void Reset()
    {
        Follow();
    }

    private void Follow()
    {
        Vector3 pos = transform.position;
        pos.x = player.position.x + offset;
        transform.position = pos;
    }
}
