using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts in a fresh world of the stand-in, with a seeded Random.
public abstract class Frames
{
    protected Frames()
    {
        World.Reset();
        Random.InitState(7);
    }

    protected static GameObject[] Clones(string name) => World.Objects.Where(o => o.name == name + "(Clone)").ToArray();

    protected static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z).normalized;

    // Steps frames until the condition holds, at most the given seconds; returns the seconds it took.
    protected static float Until(System.Func<bool> condition, float seconds)
    {
        float t = 0;
        for (; t < seconds && !condition(); t += Time.deltaTime) World.Step();
        Assert.True(condition(), "not within " + seconds + " s");
        return t;
    }
}
