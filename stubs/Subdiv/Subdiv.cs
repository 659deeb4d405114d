// Stand-in for the outside Subdiv library: vertex welding and triangle subdivision, on the CPU.
// The GPU compute shader is not rebuilt, so its argument is not used.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Subdiv
{
    public static class SubdivisionSurface
    {
        /// <summary>Merges vertices closer than <paramref name="threshold"/> and re-indexes the triangles.
        /// Vertices are bucketed on a grid of <paramref name="bucketStep"/> to find close ones.</summary>
        public static Mesh Weld(Mesh mesh, float threshold, float bucketStep)
        {
            float step = Math.Max(bucketStep, threshold) > 0 ? Math.Max(bucketStep, threshold) : 1f;
            var kept = new List<Vector3>();
            var buckets = new Dictionary<(int, int, int), List<int>>();
            var map = new int[mesh.vertices.Length];
            for (int i = 0; i < mesh.vertices.Length; i++)
            {
                Vector3 v = mesh.vertices[i];
                var key = ((int)Math.Floor(v.x / step), (int)Math.Floor(v.y / step), (int)Math.Floor(v.z / step));
                map[i] = -1;
                for (int dx = -1; dx <= 1 && map[i] < 0; dx++)
                    for (int dy = -1; dy <= 1 && map[i] < 0; dy++)
                        for (int dz = -1; dz <= 1 && map[i] < 0; dz++)
                            if (buckets.TryGetValue((key.Item1 + dx, key.Item2 + dy, key.Item3 + dz), out var list))
                                foreach (int k in list)
                                    if ((kept[k] - v).magnitude <= threshold) { map[i] = k; break; }
                if (map[i] >= 0) continue;
                map[i] = kept.Count;
                kept.Add(v);
                if (!buckets.TryGetValue(key, out var own)) buckets[key] = own = new List<int>();
                own.Add(map[i]);
            }
            var tris = Array.ConvertAll(mesh.triangles, t => map[t]);
            var result = new Mesh { vertices = kept.ToArray(), triangles = tris };
            result.RecalculateBounds();
            return result;
        }
    }

    public static class GPUSubdivisionSurface
    {
        /// <summary>Splits each triangle into four per level, sharing the edge midpoints between neighbours.</summary>
        public static Mesh Subdivide(ComputeShader compute, Mesh source, int details, bool weld)
        {
            var verts = new List<Vector3>(source.vertices);
            var tris = source.triangles;
            for (int level = 0; level < details; level++)
            {
                var mids = new Dictionary<(int, int), int>();
                Func<int, int, int> mid = (a, b) =>
                {
                    var key = a < b ? (a, b) : (b, a);
                    if (!mids.TryGetValue(key, out int m))
                    {
                        mids[key] = m = verts.Count;
                        verts.Add((verts[a] + verts[b]) * 0.5f);
                    }
                    return m;
                };
                var next = new int[tris.Length * 4];
                for (int t = 0, n = 0; t < tris.Length; t += 3)
                {
                    int a = tris[t], b = tris[t + 1], c = tris[t + 2];
                    int ab = mid(a, b), bc = mid(b, c), ca = mid(c, a);
                    foreach (int i in new[] { a, ab, ca, ab, b, bc, ca, bc, c, ab, bc, ca }) next[n++] = i;
                }
                tris = next;
            }
            var mesh = new Mesh { vertices = verts.ToArray(), triangles = tris };
            mesh.RecalculateBounds();
            return weld ? SubdivisionSurface.Weld(mesh, float.Epsilon, mesh.bounds.size.x) : mesh;
        }
    }
}
