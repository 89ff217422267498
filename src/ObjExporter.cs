/*
 * Builds the OBJ text in memory from the mesh's vertex, normal and uv arrays and its triangle
 * list, then writes it in one go. Numbers are formatted with the invariant culture, so decimals
 * always use a dot.
 */
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Writes a mesh as a Wavefront OBJ text file: vertices, normals, uvs and faces.
/// </summary>
public static class ObjExporter
{
    public static void MeshToFile(MeshFilter mf, string filename)
    {
        var folder = Path.GetDirectoryName(filename);
        // An empty folder part means the file goes in the working directory, so no folder is
        // created.
        if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
        File.WriteAllText(filename, MeshToString(mf));
    }

    static string MeshToString(MeshFilter mf)
    {
        Mesh m = mf.mesh;
        var sb = new StringBuilder();
        sb.Append("g ").Append(mf.name).Append('\n');
        foreach (Vector3 v in m.vertices) sb.Append("v ").Append(Vec(v.x, v.y, v.z)).Append('\n');
        foreach (Vector3 n in m.normals) sb.Append("vn ").Append(Vec(n.x, n.y, n.z)).Append('\n');
        foreach (Vector2 uv in m.uv) sb.Append("vt ").Append(Vec(uv.x, uv.y)).Append('\n');

        // OBJ indices start at 1; each corner names its vertex, uv and normal (same index).
        bool hasUv = m.uv.Length > 0, hasNormal = m.normals.Length > 0;
        int[] tris = m.triangles;
        // Requiring i + 2 < length drops a trailing partial triangle; e.g. 7 indices give two
        // faces.
        for (int i = 0; i + 2 < tris.Length; i += 3)
        {
            sb.Append('f');
            for (int k = 0; k < 3; k++)
            {
                int index = tris[i + k] + 1;
                sb.Append(' ').Append(index);
                // With normals but no uvs the middle slot stays empty, e.g. index 5 becomes 5//5;
                // with both it is 5/5/5.
                if (hasNormal) sb.Append('/').Append(hasUv ? index.ToString() : "").Append('/').Append(index);
                else if (hasUv) sb.Append('/').Append(index);
            }
            sb.Append('\n');
        }
        return sb.ToString();
    }

    static string Vec(params float[] values)
    {
        var parts = new string[values.Length];
        for (int i = 0; i < values.Length; i++) parts[i] = values[i].ToString(CultureInfo.InvariantCulture);
        return string.Join(" ", parts);
    }
}
