// Stand-in for NGUI 2.x, the UI library the game's panels are made with: widgets that keep their
// text, sprite, colour and alpha; an anchor that places its transform by a share of the screen;
// tweens that move from -> to over their duration on unscaled time (so they run while the game is
// paused), then disable themselves and send callWhenFinished to eventReceiver; and NGUITools.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UISlicedSprite : UISprite { }

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISlider : MonoBehaviour
{
    public float sliderValue;
}

public class UIAnchor : MonoBehaviour
{
    public Vector2 relativeOffset;

    void Update()
    {
        transform.localPosition = new Vector3(relativeOffset.x * Screen.width, relativeOffset.y * Screen.height, transform.localPosition.z);
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;
    float factor;
    bool forward = true;

    void Update()
    {
        factor += (forward ? 1 : -1) * (duration > 0 ? Time.unscaledDeltaTime / duration : 1);
        bool finished = forward ? factor >= 1 : factor <= 0;
        factor = Mathf.Clamp01(factor);
        Sample(factor);
        if (!finished) return;
        enabled = false;
        if (eventReceiver && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
    }

    protected abstract void Sample(float factor);

    // Turns the direction: the next run goes back the way it came.
    public void Toggle() { forward = !forward; }

    // Plays from the start in that direction.
    public void Play(bool forward)
    {
        this.forward = forward;
        factor = forward ? 0 : 1;
        enabled = true;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = go.GetComponent<TweenScale>();
        if (tween == null) tween = go.AddComponent<TweenScale>();
        tween.from = go.transform.localScale;
        tween.to = scale;
        tween.duration = duration;
        tween.Play(true);
        return tween;
    }
}

public class TweenTransform : UITweener
{
    public Transform from, to;
    protected override void Sample(float factor)
    {
        if (!from || !to) return;
        transform.position = Vector3.Lerp(from.position, to.position, factor);
        transform.rotation = Quaternion.Slerp(from.rotation, to.rotation, factor);
        transform.localScale = Vector3.Lerp(from.localScale, to.localScale, factor);
    }
}

public static class NGUITools
{
    // An instance of prefab under parent, at depth z.
    public static GameObject AddChild(GameObject parent, GameObject prefab, float z)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(0, 0, z);
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public static void SetActive(GameObject go, bool state) { go.SetActiveRecursively(state); }

    // Taken out of its parent at once, destroyed at the end of the frame.
    public static void Destroy(Object obj)
    {
        GameObject go = obj as GameObject;
        if (go) go.transform.parent = null;
        if (obj) Object.Destroy(obj);
    }
}
