/*
 * A test component: pressing its on-screen change button swaps the local player's avatar mesh part
 * to the bundle and mesh names set on the component.
 */
using ManyMgrs;
using UnityEngine;

public class AvatarMeshTest : MonoBehaviour {
    public int part;
    public string meshBundle;
    public string meshName;

    private void SetMesh() {
        AvatarMesh mesh = PlayerView.GetLocal().GetActor().GetAvatarMesh();
        mesh.SetMesh(part, meshBundle, meshName);
    }

    private void OnGUI() {
        if (GUI.Button(new Rect(10, 100, 200, 32), "change")) {
            SetMesh();
        }
    }
}
