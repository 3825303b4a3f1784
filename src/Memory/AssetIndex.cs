/*
 * Identifies an asset by bundle name and asset name, compared without regard to case. Dictionary
 * lookups in AssetCache go through IEquatable via the default comparer, so "UI" and "ui" are the
 * same key.
 */
using System;

namespace Memory
{
    public sealed class AssetIndex : IEquatable<AssetIndex>
    {
        /// <summary>
        /// 资源包名称
        /// </summary>
        public string AssetBundleName { get; set; }

        /// <summary>
        /// 资源名称
        /// </summary>
        public string AssetName { get; set; }

        public bool IsNullOrEmpty()
        {
            return string.IsNullOrEmpty(AssetBundleName) || string.IsNullOrEmpty(AssetName);
        }

        public override string ToString()
        {
            return string.Format("AssetBundleName = {0}, AssetName = {1}", AssetBundleName, AssetName);
        }

        public override int GetHashCode()
        {
            // Hashes with the same case-insensitive comparer so equal keys get equal hashes. It
            // throws on a null name, which is why AssetCache checks IsNullOrEmpty first.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(AssetBundleName) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(AssetName);
        }

        public bool Equals(AssetIndex other)
        {
            return string.Compare(AssetBundleName, other.AssetBundleName, StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(AssetName, other.AssetName, StringComparison.OrdinalIgnoreCase) == 0;
        }
    }
}
