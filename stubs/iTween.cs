// Stand-in for iTween, the tweening library: Hash builds the argument table and MoveTo moves an
// object to "position" (local when "isLocal") over "time" seconds.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 start, target;
    float time, elapsed;
    bool isLocal;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        foreach (iTween running in target.GetComponents<iTween>()) Destroy(running);
        iTween tween = target.AddComponent<iTween>();
        tween.isLocal = args.ContainsKey("isLocal") && (bool)args["isLocal"];
        tween.target = (Vector3)args["position"];
        tween.time = Convert.ToSingle(args["time"]);
        tween.start = tween.isLocal ? target.transform.localPosition : target.transform.position;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
        // Moves linearly and reads only three keys; real iTween eases by default (easeOutExpo) and
        // reads many more keys.
        Vector3 p = Vector3.Lerp(start, target, t);
        if (isLocal) transform.localPosition = p; else transform.position = p;
        if (t >= 1) Destroy(this);
    }
}
