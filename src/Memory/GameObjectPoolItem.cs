/*
 * Marker that links a pooled object to its AssetIndex.
 */
using UnityEngine;

namespace Memory
{
	public class GameObjectPoolItem : MonoBehaviour
    {
        public AssetIndex AssetIndex;
    }
}
