/*
 * Registers the MeshFilter and Terrain components of enabled objects in static lists shared by all
 * instances. Collect turns them into NavMeshBuildSource entries for runtime NavMesh building. The
 * early execution order makes registration in OnEnable run before scripts with the default order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[DefaultExecutionOrder(-200)]
public class NavMeshSourceTag : MonoBehaviour
{
    public static List<MeshFilter> m_Meshes = new List<MeshFilter>();
    public static List<Terrain> m_Terrains = new List<Terrain>();

    void OnEnable()
    {
        var m = GetComponent<MeshFilter>();
        if (m != null)
            m_Meshes.Add(m);
        var t = GetComponent<Terrain>();
        if (t != null)
            m_Terrains.Add(t);
    }

    /// <summary>
    /// Removing entries on disable keeps inactive or destroyed objects out of later collections.
    /// </summary>
    void OnDisable()
    {
        var m = GetComponent<MeshFilter>();
        if (m != null)
            m_Meshes.Remove(m);
        var t = GetComponent<Terrain>();
        if (t != null)
            m_Terrains.Remove(t);
    }

    public static void Collect(ref List<NavMeshBuildSource> sources)
    {
        // Clears the caller's list and refills it, so the list must be non-null. Destroyed
        // components and meshes without a sharedMesh are skipped.
        sources.Clear();

        for (var i = 0; i < m_Meshes.Count; ++i)
        {
            var mf = m_Meshes[i];
            if (mf == null) continue;

            var m = mf.sharedMesh;
            if (m == null) continue;

            var s = new NavMeshBuildSource();
            s.shape = NavMeshBuildSourceShape.Mesh;
            s.sourceObject = m;
            s.transform = mf.transform.localToWorldMatrix;
            // Area 0 is the built-in Walkable area, used for every source here.
            s.area = 0;
            sources.Add(s);
        }

        for (var i = 0; i < m_Terrains.Count; ++i)
        {
            var t = m_Terrains[i];
            if (t == null) continue;

            var s = new NavMeshBuildSource();
            s.shape = NavMeshBuildSourceShape.Terrain;
            s.sourceObject = t.terrainData;
            // Terrain system only supports translation, so expand to Matrix4x4 with TRS
            s.transform = Matrix4x4.TRS(t.transform.position, Quaternion.identity, Vector3.one);
            s.area = 0;
            sources.Add(s);
        }
    }
}
