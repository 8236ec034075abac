// Stand-in for the iTween tweening library: a small working replacement written from its callers,
// with only the members they call. A tween is a component on its target, so it runs only while that
// object is active; it moves the scale, or a value sent to "onupdate", from its start to its end.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, spring }
    public enum LoopType { none, pingPong }

    Hashtable args;
    bool scaling;
    Vector3 startScale, endScale;
    float from, to, time, elapsed;

    /// <summary>Pairs of key and value; keys match whatever their case.</summary>
    public static Hashtable Hash(params object[] pairs)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < pairs.Length; i += 2)
        {
            table[pairs[i]] = pairs[i + 1];
        }
        return table;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.scaling = true;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.from = Number("from", 0, args);
        tween.to = Number("to", 0, args);
    }

    public static void Stop(GameObject target, bool includechildren)
    {
        foreach (Component component in target.components.ToArray())
        {
            if (component is iTween)
                Destroy(component);
        }
    }

    public static void Resume(GameObject target, bool includechildren)
    {
        foreach (Component component in target.components)
        {
            if (component is iTween tween)
                tween.enabled = true;
        }
    }

    static float Number(string key, float fallback, Hashtable args)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    void Start()
    {
        time = Number("time", 1, args);
        startScale = transform.localScale;
        endScale = new Vector3(Number("x", startScale.x, args), Number("y", startScale.y, args), Number("z", startScale.z, args));
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0 ? Math.Min(elapsed / time, 1) : 1;
        float eased = t;
        if (args["easetype"] is EaseType ease && ease == EaseType.spring)
            eased = (float)(1 - Math.Pow(1 - t, 2) * Math.Cos(t * Math.PI * 2.5));

        if (scaling)
        {
            transform.localScale = new Vector3(
                startScale.x + (endScale.x - startScale.x) * eased,
                startScale.y + (endScale.y - startScale.y) * eased,
                startScale.z + (endScale.z - startScale.z) * eased);
        }
        else
        {
            Send("onupdate", "onupdatetarget", from + (to - from) * eased);
        }
        if (t < 1)
            return;

        if (args["looptype"] is LoopType loop && loop == LoopType.pingPong)
        {
            (startScale, endScale, from, to) = (endScale, startScale, to, from);
            elapsed = 0;
            return;
        }
        Send("oncomplete", "oncompletetarget", null);
        Destroy(this);
    }

    // Delivered through SendMessage; a missing receiver is ignored.
    void Send(string methodKey, string targetKey, object value)
    {
        string method = args[methodKey] as string;
        GameObject receiver = args[targetKey] as GameObject ?? gameObject;
        if (method != null)
            receiver.SendMessage(method, value);
    }
}
