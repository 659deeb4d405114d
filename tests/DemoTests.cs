// The outside demo scripts (GPU subdivision demo, wheel example).
using UnityEngine;
using Xunit;
using static SceneKit;

/// <summary>
/// Drives two demo components in a loaded "Demo" scene and checks their results after simulated
/// frames. The first is a subdivision component given a hand-built cube mesh. The second is a wheel
/// controller whose rigid body and blur material are read while the up and down keys are held. Each
/// test builds its objects inside Load's setup callback and keeps references in locals, so the
/// assertions can read them once frames have run.
/// </summary>
public class DemoTests : GameTest
{
    static Mesh Cube()
    {
        // Unity's cube: 4 vertices of its own on each face, 2 triangles a face.
        var v = new System.Collections.Generic.List<Vector3>();
        var t = new System.Collections.Generic.List<int>();
        foreach (var n in new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back })
        {
            // a is up for the two x-facing faces and right otherwise, so it is never parallel to
            // n; b = n × a completes the face's frame, e.g. n = right gives a = up, b = forward
            // and corners such as (0.5, -0.5, -0.5).
            Vector3 a = n.x != 0 ? Vector3.up : Vector3.right, b = Vector3.Cross(n, a);
            // i is this face's first vertex index, so its two triangles use only its own four
            // vertices: 24 vertices and 12 triangles in all.
            int i = v.Count;
            v.AddRange(new[] { (n - a - b) / 2, (n + a - b) / 2, (n + a + b) / 2, (n - a + b) / 2 });
            t.AddRange(new[] { i, i + 1, i + 2, i, i + 2, i + 3 });
        }
        var m = new Mesh { vertices = v.ToArray(), triangles = t.ToArray() };
        m.RecalculateBounds();
        return m;
    }

    [Fact]
    public void SubdivisionWeldsAndSplitsEachTriangleInFour()
    {
        MeshFilter filter = null;
        Load("Demo", () =>
        {
            var go = Obj("Cube");
            go.AddComponent<Subdiv.Demo.GPUSubdivTest>().Set("details", 1);
            filter = go.GetComponent<MeshFilter>();
            filter.mesh = Cube();
        });
        Frames();
        // 12 source triangles split in four give 48; the 18 edges counted below are the cube's 12
        // plus one diagonal on each of its 6 faces.
        Assert.Equal(48, filter.sharedMesh.triangles.Length / 3);
        // 8 corners once welded, plus one midpoint for each of the 18 shared edges.
        Assert.Equal(26, filter.sharedMesh.vertexCount);
    }

    [Fact]
    public void WheelSpinsWithUpAndDownAndTheMotionAmountFollows()
    {
        Rigidbody body = null;
        MeshRenderer blur = null;
        Load("Demo", () =>
        {
            var go = Obj("Wheel", null, typeof(Rigidbody));
            blur = Obj("Blur", go, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            go.AddComponent<ExampleWheelController>().Set("acceleration", 5f).Set("motionVectorRenderer", blur);
            body = go.GetComponent<Rigidbody>();
        });
        Frames();
        // Up is held for two frames before the spin and _MotionAmount are read; later reads show
        // the amount reaching 0.25, and -0.25 once Down replaces Up.
        Input.SetKey(KeyCode.UpArrow, true);
        Frames(2);
        Assert.Equal(-10f, body.angularVelocity.x, 3);
        Assert.Equal(0.1f, blur.material.GetFloat("_MotionAmount"), 3);
        Frames(10);
        Assert.Equal(0.25f, blur.material.GetFloat("_MotionAmount"), 3);
        Input.SetKey(KeyCode.UpArrow, false);
        Input.SetKey(KeyCode.DownArrow, true);
        Frames(20);
        Assert.Equal(-0.25f, blur.material.GetFloat("_MotionAmount"), 3);
    }
}
