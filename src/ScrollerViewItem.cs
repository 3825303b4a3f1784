using UnityEngine;
public class ScrollerViewItem : MonoBehaviour
{
}
