/*
 * Declares two callback shapes for resource loading; Object here is UnityEngine.Object, through
 * the alias.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;
using Object = UnityEngine.Object;

public delegate void ResourceLoadCallback(Object rObj, string rAssetBundleName, string rAssetName, object rArg);
public delegate void ResourceReadyCallback(string path, string name, Object obj, string customData);
