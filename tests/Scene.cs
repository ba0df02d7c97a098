/*
 * Provides assertion helpers shared by the tests: a float check with a fixed tolerance, a Vector3
 * check through Unity's == operator, and a capture of Console output.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scene is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
    public static void Near(float expected, float actual)
    {
        // The tolerance is ±0.001. For example, an expected 1/3 accepts anything from about 0.3323
        // to 0.3343.
        Assert.InRange(actual, expected - 1e-3f, expected + 1e-3f);
    }

    public static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(expected == actual, expected + " != " + actual);
    }

    public static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // finally restores the console even when the action throws, so later tests do not write
        // into this log.
        try { action(); } finally { Console.SetOut(console); }
        return log.ToString();
    }
}
