// Stand-in for the iTween Visual Editor package (iTweenEvent): Play() moves the object by Amount,
// or shakes it by up to Amount, over Time seconds, frame by frame in scaled time.
using System.Collections;
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
    public enum TweenType
    {
        MoveBy,
        ShakePosition
    }

    public TweenType type = TweenType.MoveBy;
    public Vector3 Amount;
    public float Time = 1f;

    public void Play()
    {
        if (type == TweenType.ShakePosition)
            StartCoroutine(Shake());
        else
            StartCoroutine(MoveBy());
    }

    /// <summary>Translates in the object's own space, like iTween's MoveBy, linearly.</summary>
    private IEnumerator MoveBy()
    {
        float elapsed = 0f;
        float done = 0f;
        while (done < 1f)
        {
            if (Time > 0f)
            {
                yield return null;
                elapsed += UnityEngine.Time.deltaTime;
            }
            float fraction = Time > 0f ? Mathf.Min(elapsed / Time, 1f) : 1f;
            transform.Translate(Amount * (fraction - done));
            done = fraction;
        }
    }

    /// <summary>
    /// Each frame a random offset of up to Amount on each axis, shrinking to nothing by the end.
    /// Only the offset is added and taken back, so other movement of the object is kept.
    /// </summary>
    private IEnumerator Shake()
    {
        float elapsed = 0f;
        Vector3 offset = Vector3.zero;
        while (elapsed < Time)
        {
            float left = 1f - elapsed / Time;
            Vector3 next = new Vector3(
                Random.Range(-Amount.x, Amount.x) * left,
                Random.Range(-Amount.y, Amount.y) * left,
                Random.Range(-Amount.z, Amount.z) * left);
            transform.position += next - offset;
            offset = next;
            yield return null;
            elapsed += UnityEngine.Time.deltaTime;
        }
        transform.position -= offset;
    }
}
