/*
 * While the left button is held, each frame casts a NavMesh ray from the camera through the
 * cursor, logs whether it hit, and draws that segment.
 */
using UnityEngine;
using UnityEngine.AI;

public class TestRaycast : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
   
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Vector3 pos = ray.origin;
            // Ray directions are unit length, so the end point lies 1000 world units away.
            Vector3 orgDir = ray.direction * 1000;
            if (NavMesh.Raycast(pos, pos + orgDir, out NavMeshHit hitInfo, NavMesh.AllAreas))
            {
                Debug.Log("Hit");
            }
            else
            {
                Debug.Log("not hit");
            }
            // Each line lasts ten seconds, so a held click leaves overlapping lines.
            Debug.DrawLine(ray.origin, ray.direction * 1000 + ray.origin, Color.red, 10);
        }
    }
}
