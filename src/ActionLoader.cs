/*
 * Turns action-list steps into an untagged byte stream and back, so each Load call must match the
 * Save call made at the same point, in order and type. The owner-only constructor saves and builds
 * a table of the scene objects referenced; the three-argument constructor reads those bytes
 * against that same table.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads or writes the steps of an ActionList as a byte stream. Scene objects are written as
/// indexes into the list's objectRefs; a saved transform becomes a new position object under the
/// list when it is read back.
/// </summary>
public class ActionLoader
{
    private ActionList _mOwner;
    private MemoryStream _mStream;
    /// <summary>
    /// Only the writer or the reader is set, by whichever constructor ran, so every call must match
    /// the loader's mode.
    /// </summary>
    private BinaryReader _mReader;
    private BinaryWriter _mWriter;
    private List<GameObject> _mObjectRefs;

    /// <summary>
    /// For saving.
    /// </summary>
    public ActionLoader(ActionList owner)
    {
        _mOwner = owner;
        _mStream = new MemoryStream();
        _mWriter = new BinaryWriter(_mStream);
        _mObjectRefs = new List<GameObject>();
    }

    /// <summary>
    /// For loading data written by a saving loader.
    /// </summary>
    public ActionLoader(ActionList owner, byte[] data, List<GameObject> objectRefs)
    {
        _mOwner = owner;
        _mStream = new MemoryStream(data);
        _mReader = new BinaryReader(_mStream);
        // A null table becomes empty, so every stored index then loads as null.
        _mObjectRefs = objectRefs ?? new List<GameObject>();
    }

    public byte[] ToArray()
    {
        // Flushes data the writer may still buffer before the whole stream is copied out.
        _mWriter.Flush();
        return _mStream.ToArray();
    }

    public List<GameObject> GetObjectRefs()
    {
        return _mObjectRefs;
    }

    public bool IsEnd()
    {
        return _mStream.Position >= _mStream.Length;
    }

    public int LoadInt() { return _mReader.ReadInt32(); }
    public void SaveInt(int v) { _mWriter.Write(v); }

    public float LoadFloat() { return _mReader.ReadSingle(); }
    public void SaveFloat(float v) { _mWriter.Write(v); }

    public bool LoadBool() { return _mReader.ReadBoolean(); }
    public void SaveBool(bool v) { _mWriter.Write(v); }

    public string LoadString()
    {
        // A bool flag comes first so that null survives the round trip; "ab" takes 4 bytes: the
        // flag, a one-byte length prefix and two characters.
        return _mReader.ReadBoolean() ? _mReader.ReadString() : null;
    }

    public void SaveString(string v)
    {
        _mWriter.Write(v != null);
        if (v != null)
            _mWriter.Write(v);
    }

    public GameObject LoadObjectRef()
    {
        int index = _mReader.ReadInt32();
        // The -1 written for null, or any index past the table, yields null.
        if (index < 0 || index >= _mObjectRefs.Count)
            return null;
        return _mObjectRefs[index];
    }

    public void SaveObjectRef(GameObject go)
    {
        if (go == null)
        {
            _mWriter.Write(-1);
            return;
        }
        // Each object is stored once, in first-seen order: saving A, B, A gives the table [A, B]
        // and writes 0, 1, 0.
        int index = _mObjectRefs.IndexOf(go);
        if (index < 0)
        {
            index = _mObjectRefs.Count;
            _mObjectRefs.Add(go);
        }
        _mWriter.Write(index);
    }

    public CutSceneActor LoadActorRef()
    {
        GameObject go = LoadObjectRef();
        return go == null ? null : go.GetComponent<CutSceneActor>();
    }

    public void SaveActorRef(CutSceneActor actor)
    {
        SaveObjectRef(actor == null ? null : actor.gameObject);
    }

    /// <summary>
    /// Creates a new object under the list, at the saved world position and rotation.
    /// </summary>
    public GameObject LoadTransform()
    {
        // Layout is a presence flag, then position x, y, z, rotation x, y, z, w and scale x, y, z
        // as floats, 41 bytes when present. Each call makes a new object.
        if (!_mReader.ReadBoolean())
            return null;
        Vector3 pos = new Vector3(_mReader.ReadSingle(), _mReader.ReadSingle(), _mReader.ReadSingle());
        Quaternion rot = new Quaternion(_mReader.ReadSingle(), _mReader.ReadSingle(), _mReader.ReadSingle(), _mReader.ReadSingle());
        Vector3 scale = new Vector3(_mReader.ReadSingle(), _mReader.ReadSingle(), _mReader.ReadSingle());
        GameObject go = new GameObject("ActionPos");
        if (_mOwner != null)
            go.transform.parent = _mOwner.transform;
        // These are set after parenting, so position and rotation are restored in world space;
        // scale stays local.
        go.transform.position = pos;
        go.transform.rotation = rot;
        go.transform.localScale = scale;
        return go;
    }

    public void SaveTransform(GameObject go)
    {
        _mWriter.Write(go != null);
        if (go == null)
            return;
        Transform t = go.transform;
        _mWriter.Write(t.position.x); _mWriter.Write(t.position.y); _mWriter.Write(t.position.z);
        _mWriter.Write(t.rotation.x); _mWriter.Write(t.rotation.y); _mWriter.Write(t.rotation.z); _mWriter.Write(t.rotation.w);
        _mWriter.Write(t.localScale.x); _mWriter.Write(t.localScale.y); _mWriter.Write(t.localScale.z);
    }
}
