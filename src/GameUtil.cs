/*
 * Holds a typed static event hub, a message struct, two MonoBehaviours tied to the messaging and
 * UI systems, and extension helpers for dictionaries, sequences and arrays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameMessage<T>
{
    public delegate void OnGameMessageHandler(T param);

    /// <summary>
    /// Each closed type T gets its own static event, so GameMessage&lt;int&gt; and
    /// GameMessage&lt;string&gt; keep separate handler lists. Handlers stay subscribed until they
    /// are removed.
    /// </summary>
    public static event OnGameMessageHandler msgHandlers;
    public static void Call(T t)
    {
        // With no subscribers the event is null, so Call does nothing.
        if (msgHandlers != null)
        {
            msgHandlers(t);
        }
    }
}


#region SubCore
public struct MSG_StartAutoTask
{
    public AutoTaskInfo autoTaskInfo;

    public MSG_StartAutoTask(AutoTaskInfo ati)
    {
        autoTaskInfo = ati;
    }
}
#endregion

#region SubModule

/// <summary>
/// 游戏核心功能调試
/// </summary>
public class SubCoreGameUtil : MonoBehaviour
{
    void Awake()
    {
        // Listening in Awake and removing in OnDestroy keeps the listener registered only while
        // the component exists.
        Messenger<bool>.AddListener("OnPentangleRecognition", OnPentangleRecognition);
    }

    void OnDestroy()
    {
        Messenger<bool>.RemoveListener("OnPentangleRecognition", OnPentangleRecognition);
    }

    // Use this for initialization
    void Start()
    {

    }

    void OnPentangleRecognition(bool clockwise)
    {
    }
}

#endregion

#region Testor
public class Test : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(100, 100, 100, 100), "OPENUI"))
        {
            // Opens the UI named UIMoreFun with UIMoreFunData(1) and an empty string as the last
            // argument.
            UIManager.Instance.OpenUI("UIMoreFun", new UIMoreFunData(1), "");
        }
    }
}
#endregion

#region Utilties

public static class CollectionsExtension
{
    /// <summary>
    /// 尝试从字典中取值
    /// </summary>
    /// <typeparam name="K"></typeparam>
    /// <typeparam name="V"></typeparam>
    /// <param name="dict"></param>
    /// <param name="key"></param>
    /// <returns>取到的值</returns>
    public static V GetValue<K, V>(this Dictionary<K, V> dict, K key)
    {
        V v;
        // A missing key yields default(V), so a missing entry looks the same as a stored null or
        // zero.
        dict.TryGetValue(key, out v);
        return v;
    }

    /// <summary>
    /// 把字典的所有值做成列表返回
    /// </summary>
    public static List<V> AsList<K, V>(this Dictionary<K, V> dict)
    {
        List<V> list = new List<V>();
        foreach (KeyValuePair<K, V> pair in dict)
        {
            list.Add(pair.Value);
        }
        return list;
    }

    /// <summary>
    /// 批量添加键值对，键已存在时按replaceExisted决定是否替换原有的值
    /// </summary>
    public static Dictionary<TKey, TValue> AddRange<TKey, TValue>(this Dictionary<TKey, TValue> dict,
        IEnumerable<KeyValuePair<TKey, TValue>> values, bool replaceExisted)
    {
        foreach (KeyValuePair<TKey, TValue> pair in values)
        {
            // Within the values themselves, the first duplicate key wins when replaceExisted is
            // false and the last wins when it is true. The same dictionary is returned for
            // chaining.
            if (!dict.ContainsKey(pair.Key) || replaceExisted)
            {
                dict[pair.Key] = pair.Value;
            }
        }
        return dict;
    }

    /// <summary>
    /// 取枚举的第一个元素
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T FirstOrDefault<T>(this IEnumerable<T> enumerable)
    {
        var iterator = enumerable.GetEnumerator();
        // An empty sequence returns default(T), which looks the same as a first element equal to
        // that default.
        if (iterator.MoveNext())
        {
            return iterator.Current;
        }
        return default(T);
    }

    /// <summary>
    /// 遍历数组里的每个对象，并进行匹配函数操作
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="collection"></param>
    /// <param name="action"></param>
    public static void ForEach<T>(this T[] collection, Action<T> action)
    {
        foreach (T t in collection)
        {
            // Runs the action on each element in index order.
            action(t);
        }
    }
}
#endregion
