// Stand-in for UnityEngine's cameras, canvases, renderers, particle systems and meshes (Unity can't run
// here): nothing is drawn; they keep the state the game sets and reads. Particle systems follow game time.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
    }

    public class Canvas : Behaviour { }

    public class Renderer : Component { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        public Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);
        public Color endColor { get; set; } = new Color(1f, 1f, 1f, 1f);

        /// <summary>Sets the first points (as many as the line holds), as Unity does.</summary>
        public void SetPositions(Vector3[] points) => System.Array.Copy(points, positions, System.Math.Min(points.Length, positions.Length));

        public Vector3 GetPosition(int index) => positions[index];
    }

    public class TrailRenderer : Renderer { }

    /// <summary>
    /// Emits for duration seconds after Play (until Stop when loop is set); once emission ends, the
    /// particles die out over startLifetime seconds. Set duration, startLifetime and loop as the host's effect needs.
    /// </summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public float startLifetime = 0.5f;
        public bool loop;
        /// <summary>The particles alive while emitting.</summary>
        public int maxParticles = 10;

        bool played;
        float emitUntil;

        public bool isPlaying => played && Time.time < emitUntil;

        public int particleCount
        {
            get
            {
                if (!played) return 0;
                if (isPlaying) return maxParticles;
                float left = startLifetime <= 0f ? 0f : 1f - (Time.time - emitUntil) / startLifetime;
                return left <= 0f ? 0 : Mathf.CeilToInt(maxParticles * left);
            }
        }

        public void Play()
        {
            if (isPlaying) return;
            played = true;
            emitUntil = loop ? float.PositiveInfinity : Time.time + duration;
        }

        public void Stop()
        {
            if (isPlaying) emitUntil = Time.time;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>The same mesh as sharedMesh (Unity would hand out a copy of it).</summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }
}
