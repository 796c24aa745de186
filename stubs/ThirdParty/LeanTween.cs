// Stand-in for the LeanTween package: only moveSpline, played frame by frame (scaled time, linear
// ease) by a hidden runner component added to the moved object.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    /// <summary>
    /// Moves the object's world position along a Catmull-Rom spline through the points over time
    /// seconds. As in LeanTween, the first and last points are only control points: the path runs
    /// from the second point to the one before last. With fewer than four points it runs straight
    /// from point to point.
    /// </summary>
    public static LTDescr moveSpline(GameObject gameObject, Vector3[] to, float time)
    {
        var tween = new LTDescr((Vector3[])to.Clone(), time);
        LeanTweenRunner runner = gameObject.GetComponent<LeanTweenRunner>();
        if (runner == null)
            runner = gameObject.AddComponent<LeanTweenRunner>();
        runner.Add(tween);
        return tween;
    }
}

public class LTDescr
{
    internal readonly Vector3[] points;
    internal readonly float time;
    internal float passed;
    internal Action onComplete;

    internal LTDescr(Vector3[] points, float time)
    {
        this.points = points;
        this.time = time;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>The point at ratio 0..1 along the path.</summary>
    internal Vector3 Point(float ratio)
    {
        int n = points.Length;
        if (n == 1)
            return points[0];
        if (n < 4)
        {
            float s = ratio * (n - 1);
            int i = Math.Min((int)s, n - 2);
            return Vector3.Lerp(points[i], points[i + 1], s - i);
        }
        int sections = n - 3;
        int current = Math.Min((int)(ratio * sections), sections - 1);
        float u = ratio * sections - current;
        Vector3 a = points[current];
        Vector3 b = points[current + 1];
        Vector3 c = points[current + 2];
        Vector3 d = points[current + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (u * u)
            + (-a + c) * u
            + 2f * b);
    }
}

/// <summary>Hidden helper: advances the object's spline tweens each frame, oldest first.</summary>
internal class LeanTweenRunner : MonoBehaviour
{
    private readonly List<LTDescr> tweens = new List<LTDescr>();

    internal void Add(LTDescr tween)
    {
        tweens.Add(tween);
    }

    private void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.points.Length == 0)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.passed += Time.deltaTime;
            float ratio = tween.time > 0f ? Mathf.Min(tween.passed / tween.time, 1f) : 1f;
            transform.position = tween.Point(ratio);
            if (ratio >= 1f)
            {
                tweens.Remove(tween);
                if (tween.onComplete != null)
                    tween.onComplete();
            }
        }
    }
}
