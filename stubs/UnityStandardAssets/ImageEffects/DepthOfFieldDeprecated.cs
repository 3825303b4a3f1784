// Stand-in for the depth-of-field camera effect of Unity's standard assets: a component on the
// camera's object that is switched on and off (enabled); the console player draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class DepthOfFieldDeprecated : MonoBehaviour
    {
    }
}
