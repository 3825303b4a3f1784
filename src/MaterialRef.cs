/*
 * Holds a material and its per-second X and Y texture scroll speeds.
 */
using UnityEngine;

public class MaterialRef : MonoBehaviour
{
    public Material mat;
    public float speedY = 0f;
    public float speedX = 0f;
}
