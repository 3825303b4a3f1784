using UnityEngine;

/// <summary>
/// Animator trigger hashes of the actor inputs, by ActorInputType.
/// </summary>
public static class PlayeInputDefine
{
    public static readonly int[] playerInputNameHashes = new int[]
    {
        Animator.StringToHash("Jump"),
    };
}
