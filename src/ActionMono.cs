using UnityEngine;

/// <summary>
/// Editor component of one step of an ActionList; its order among the list's components is the
/// order of the steps.
/// </summary>
public abstract class ActionMono : MonoBehaviour
{
    const string CubeName = "ActionPosCube";

    public abstract ActionNode GetNode();

    public abstract string GetDescString();

    protected string GetGameObjName(GameObject go)
    {
        return go == null ? "未設置" : go.name;
    }

    protected string GetMonoObjName(MonoBehaviour mono)
    {
        return mono == null ? "未設置" : mono.name;
    }

    /// <summary>
    /// Puts a small cube on a position object so the point can be seen in the scene.
    /// </summary>
    protected void AttachCube(GameObject pos)
    {
        if (pos.transform.Find(CubeName) != null)
            return;
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.name = CubeName;
        cube.transform.parent = pos.transform;
        cube.transform.localPosition = Vector3.zero;
        cube.transform.localRotation = Quaternion.identity;
        cube.transform.localScale = Vector3.one * 0.3f;
    }
}
