// Stand-in for the iTween library: MoveTo, ScaleTo and RotateTo tween an object's position, scale
// or rotation to the target, linearly, over the given seconds of frame time.
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    string kind;
    Vector3 from;
    Vector3 to;
    float seconds;
    float elapsed;

    public static void MoveTo(GameObject target, Vector3 position, float time) { Run(target, "move", position, time); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { Run(target, "scale", scale, time); }
    public static void RotateTo(GameObject target, Vector3 rotation, float time) { Run(target, "rotate", rotation, time); }

    /// <summary>A new tween of a kind replaces the one running on that object.</summary>
    static void Run(GameObject target, string kind, Vector3 to, float time)
    {
        foreach (iTween running in target.components.OfType<iTween>().Where(t => t.kind == kind).ToArray())
        {
            Destroy(running);
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.to = to;
        tween.seconds = time;
        tween.from = tween.Value;
    }

    Vector3 Value
    {
        get { return kind == "move" ? transform.position : kind == "scale" ? transform.localScale : transform.eulerAngles; }
        set
        {
            if (kind == "move")
            {
                transform.position = value;
            }
            else if (kind == "scale")
            {
                transform.localScale = value;
            }
            else
            {
                transform.eulerAngles = value;
            }
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float done = System.Math.Min(1, elapsed / seconds);
        Value = from + (to - from) * done;
        if (done >= 1)
        {
            Destroy(this);
        }
    }
}
