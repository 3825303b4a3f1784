/*
 * Init makes one child piece for each pair of neighbouring points, so n points give at most n-1
 * pieces. It keeps the pooled effects it used in mParticles, so Recycle returns exactly those. The
 * pieces and their colliders stay under this object after Recycle.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An air wall of a dungeon (气墙): a line of wall pieces through the given points. Each piece
/// blocks with a box collider and shows a wall effect taken from DngAreaCollisionMgr's pool;
/// Recycle hands the effects back to the pool.
/// </summary>
public class DngAreaCollision : MonoBehaviour
{
    public class AreaCollisionData
    {
        public string trapName;
        public Vector3[] points;

        public AreaCollisionData(string trapName, Vector3[] points)
        {
            this.trapName = trapName;
            this.points = points;
        }
    }

    const float WallHeight = 10f;
    const float WallThickness = 0.5f;

    private AreaCollisionData mData;
    private List<GameObject> mParticles = new List<GameObject>();

    public void Init(AreaCollisionData data)
    {
        mData = data;
        gameObject.name = data.trapName;
        for (int i = 0; i + 1 < data.points.Length; i++)
        {
            Vector3 from = data.points[i];
            Vector3 to = data.points[i + 1];
            Vector3 dir = to - from;
            // Repeated points would give a zero-length piece and a zero LookRotation, so they are
            // skipped. The index still counts them, so piece names can skip numbers.
            if (dir.sqrMagnitude < Mathf.Epsilon)
                continue;

            GameObject piece = new GameObject(string.Format("{0}_{1}", data.trapName, i));
            piece.transform.parent = transform;
            // The piece sits at the midpoint and faces along the segment, so the box's z spans it:
            // from (0,0,0) to (4,0,0) gives a box at (2,0,0), 0.5 by 10 by 4.
            piece.transform.position = (from + to) * 0.5f;
            piece.transform.rotation = Quaternion.LookRotation(dir);
            BoxCollider box = piece.AddComponent<BoxCollider>();
            box.size = new Vector3(WallThickness, WallHeight, dir.magnitude);

            GameObject particle = DngAreaCollisionMgr.Instance.GetParticle();
            if (particle != null)
            {
                particle.transform.parent = piece.transform;
                particle.transform.localPosition = Vector3.zero;
                particle.transform.localRotation = Quaternion.identity;
                particle.transform.localScale = new Vector3(1f, 1f, dir.magnitude);
                particle.SetActive(true);
                mParticles.Add(particle);
            }
        }
    }

    public void Recycle()
    {
        for (int i = 0; i < mParticles.Count; i++)
        {
            DngAreaCollisionMgr.Instance.RecycleParticle(mParticles[i]);
        }
        // Clearing keeps a second Recycle from returning the same effects twice.
        mParticles.Clear();
    }
}
