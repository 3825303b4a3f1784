/*
 * Holds loaded GameObjects keyed by AssetIndex, which matches bundle and asset names
 * case-insensitively. Get, Set and Del log an error and do nothing for an index with a null or
 * empty name, while Exists just returns false. Set overwrites an existing entry. Flush drops only
 * the references and does not destroy the objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Memory
{
    public class AssetCache : IEnumerable<KeyValuePair<AssetIndex, GameObject>>
    {
        private readonly Dictionary<AssetIndex, GameObject> _cache;

        public AssetCache()
        {
            _cache = new Dictionary<AssetIndex, GameObject>();
        }

        /// <summary>
        /// 获取指定资源
        /// </summary>
        public GameObject Get(AssetIndex assetIndex)
        {
            if (assetIndex == null || assetIndex.IsNullOrEmpty())
            {
                Debug.LogError("Invalid asset index");
                return null;
            }

            // A miss returns null without logging, unlike an invalid index.
            if (_cache.ContainsKey(assetIndex))
            {
                return _cache[assetIndex];
            }

            return null;
        }

        /// <summary>
        /// 缓存指定资源
        /// </summary>
        public void Set(AssetIndex assetIndex, GameObject gameObject)
        {
            if (assetIndex == null || assetIndex.IsNullOrEmpty())
            {
                Debug.LogError("Invalid asset index");
                return;
            }

            if (gameObject == null)
            {
                Debug.LogError("Invalid game object");
                return;
            }

            if (_cache.ContainsKey(assetIndex))
            {
                _cache[assetIndex] = gameObject;
            }
            else
            {
                _cache.Add(assetIndex, gameObject);
            }
        }

        public void Del(AssetIndex assetIndex)
        {
            if (assetIndex == null || assetIndex.IsNullOrEmpty())
            {
                Debug.LogError("Invalid asset index");
                return;
            }

            if (_cache.ContainsKey(assetIndex))
            {
                _cache.Remove(assetIndex);
            }
        }

        /// <summary>
        /// 清空缓存
        /// </summary>
        public void Flush()
        {
            _cache.Clear();
        }

        /// <summary>
        /// 是否已存在指定资源
        /// </summary>
        public bool Exists(AssetIndex assetIndex)
        {
            if (assetIndex == null || assetIndex.IsNullOrEmpty())
            {
                return false;
            }

            return _cache.ContainsKey(assetIndex);
        }

        /// <summary>
        /// Enumerates the live dictionary, so calling Set, Del or Flush inside a foreach over the
        /// cache throws.
        /// </summary>
        public IEnumerator<KeyValuePair<AssetIndex, GameObject>> GetEnumerator()
        {
            return _cache.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
