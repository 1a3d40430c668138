/*
 * Asset that holds tunable player movement and ground-detection values, with no behavior.
 */
using UnityEngine;

public class PlayerData : ScriptableObject
{
    public float speed;
    public float jumpHeight;
    public float gravity;
    public float groundCheckRadius;
    public LayerMask groundMask;
}
