using UnityEngine;
public class ScrollViewExtension : MonoBehaviour
{
}
