using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named sequence of cutscene steps under a CutScene. The steps are kept in nodeData (written by
/// ActionLoader) with the scene objects they refer to in objectRefs. Execute plays them one after
/// another, one step a frame at least; in the editor each step shows as an ActionMono component.
/// </summary>
public class ActionList : MonoBehaviour
{
    public CutScene cutScene;
    public byte[] nodeData;
    public List<GameObject> objectRefs = new List<GameObject>();

    private List<ActionNode> _mNodes;
    private int _mCurr;
    private bool _mRunning;

    private List<ActionNode> GetNodes()
    {
        if (_mNodes == null)
            Load();
        return _mNodes;
    }

    /// <summary>
    /// Builds the steps from nodeData; reading stops at the first unknown step type.
    /// </summary>
    public void Load()
    {
        _mNodes = new List<ActionNode>();
        if (nodeData == null || nodeData.Length == 0)
            return;
        ActionLoader loader = new ActionLoader(this, nodeData, objectRefs);
        int count = loader.LoadInt();
        for (int i = 0; i != count; ++i)
        {
            string typeName = loader.LoadString();
            ActionNodeFactoryBase factory = typeName == null ? null : ActionTable.GetFactory(typeName);
            if (factory == null)
            {
                Debug.LogError("ActionList " + name + ": unknown action " + typeName);
                break;
            }
            ActionNode node = factory.CreateNode();
            node.Load(loader);
            _mNodes.Add(node);
        }
    }

    public void Save()
    {
        ActionLoader loader = new ActionLoader(this);
        List<ActionNode> nodes = GetNodes();
        loader.SaveInt(nodes.Count);
        for (int i = 0; i != nodes.Count; ++i)
        {
            loader.SaveString(nodes[i].GetName());
            nodes[i].Save(loader);
        }
        nodeData = loader.ToArray();
        objectRefs = loader.GetObjectRefs();
    }

    public void InitAllActions()
    {
        List<ActionNode> nodes = GetNodes();
        for (int i = 0; i != nodes.Count; ++i)
            nodes[i].Init(this);
    }

    public bool IsReady()
    {
        List<ActionNode> nodes = GetNodes();
        for (int i = 0; i != nodes.Count; ++i)
        {
            if (!nodes[i].IsReady())
                return false;
        }
        return true;
    }

    public void ReleaseAllActions()
    {
        _mRunning = false;
        List<ActionNode> nodes = GetNodes();
        for (int i = 0; i != nodes.Count; ++i)
            nodes[i].Release();
    }

    /// <summary>
    /// Starts the first step now; the following ones run from Update.
    /// </summary>
    public void Execute(CutScene scene)
    {
        cutScene = scene;
        _mCurr = 0;
        _mRunning = GetNodes().Count > 0;
        if (_mRunning)
            _mNodes[0].Begin(this);
    }

    void Update()
    {
        if (!_mRunning)
            return;
        ActionNode curr = _mNodes[_mCurr];
        if (!curr.IsEnded())
            curr.Tick();
        // A step may have destroyed the scene (EndCutScene) or this list may have been released.
        if (!_mRunning || !curr.IsEnded())
            return;
        curr.End();
        ++_mCurr;
        if (_mCurr >= _mNodes.Count)
        {
            _mRunning = false;
            return;
        }
        _mNodes[_mCurr].Begin(this);
    }

    /// <summary>
    /// Takes the steps from the editor components, in their order.
    /// </summary>
    public void UpdateMonosToNodes()
    {
        ActionMono[] monos = GetComponents<ActionMono>();
        _mNodes = new List<ActionNode>();
        for (int i = 0; i != monos.Length; ++i)
        {
            if (monos[i].GetNode() != null)
                _mNodes.Add(monos[i].GetNode());
        }
    }

    public void CreateActionMonos(CutScene scene)
    {
        cutScene = scene;
        List<ActionNode> nodes = GetNodes();
        for (int i = 0; i != nodes.Count; ++i)
            nodes[i].CreateMono(gameObject);
    }

    public void RemoveActionMonos()
    {
        ActionMono[] monos = GetComponents<ActionMono>();
        for (int i = 0; i != monos.Length; ++i)
            DestroyImmediate(monos[i]);
    }
}
