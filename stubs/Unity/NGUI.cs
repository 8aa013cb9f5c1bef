// Stand-in for the NGUI user interface kit: the widgets, buttons, toggles, inputs, grids, tweens and
// helpers that the game's scripts use, keeping their state so that the host can show and drive them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();
    public MonoBehaviour target;
    public string methodName;
    [NonSerialized] Callback callback;

    public EventDelegate(Callback call) { callback = call; }
    /// <summary>A method of a behaviour by name, as a scene file wires a button.</summary>
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public void Execute()
    {
        if (callback != null) callback();
        else if (target) Engine.Call(target, methodName, null, false);
    }
    public static void Execute(List<EventDelegate> list)
    {
        foreach (var d in list.ToList()) d.Execute();
    }
}

public class UIWidget : MonoBehaviour
{
    public int width = 100, height = 100;
    public Color color = Color.white;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 20;
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UISlider : MonoBehaviour
{
    float sliderValue = 1f;
    public UIWidget foregroundWidget;
    /// <summary>
    /// Setting value here only stores the clamped number. NGUI's slider also resizes
    /// foregroundWidget and runs its onChange delegates.
    /// </summary>
    public float value { get { return sliderValue; } set { sliderValue = Mathf.Clamp01(value); } }
}

public class UIPanel : MonoBehaviour
{
    public int depth;
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    void OnClick() { EventDelegate.Execute(onClick); }
}

public class UIToggle : MonoBehaviour
{
    bool state;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public bool value { get { return state; } set { Set(value, true); } }
    public void Set(bool state, bool notify)
    {
        this.state = state;
        if (notify) EventDelegate.Execute(onChange);
    }
    void Start() { EventDelegate.Execute(onChange); }
    void OnClick() { value = !value; }
}

public class UIInput : MonoBehaviour
{
    string text = "";
    public UILabel label;
    public string value
    {
        get { return text; }
        set
        {
            // An empty value leaves the label's old text in place in this stub, whereas NGUI's
            // input shows its default text then.
            text = value ?? "";
            if (label != null && text.Length > 0) label.text = text;
        }
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth, cellHeight = 100f;

    public List<Transform> GetChildList()
    {
        return transform.children.Where(t => t.gameObject.activeSelf).ToList();
    }
    public void Reposition()
    {
        int i = 0;
        foreach (var t in GetChildList())
        {
            t.localPosition = new Vector3(cellWidth * i, -cellHeight * i, 0f);
            i++;
        }
    }
}

public class UIScrollView : MonoBehaviour { }

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject;
    /// <summary>Moves the view so that the child stands at its centre.</summary>
    public void CenterOn(Transform target)
    {
        if (target == null) return;
        centeredObject = target.gameObject;
        Transform view = transform.parent != null ? transform.parent : transform;
        view.localPosition = -target.localPosition;
    }
}

public class UIJoystick : MonoBehaviour
{
    public Vector2 position;
    protected virtual void Update() { }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    [NonSerialized] float elapsed;
    void OnEnable() { elapsed = 0f; }
    /// <summary>
    /// Plays once, linearly and with no delay, then disables itself. NGUI's tweeners can also loop
    /// or ping-pong, follow an animation curve, wait out a delay and run onFinished delegates.
    /// </summary>
    void Update()
    {
        elapsed += Time.deltaTime;
        Sample(duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration));
        if (elapsed >= duration) enabled = false;
    }
    protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to;
    protected override void Sample(float factor)
    {
        foreach (var w in gameObject.GetComponents<UIWidget>()) w.alpha = Mathf.Lerp(from, to, factor);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float factor) { transform.localPosition = from + (to - from) * factor; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        var tp = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
        tp.from = go.transform.localPosition;
        tp.to = pos;
        tp.duration = duration;
        tp.enabled = false;
        tp.enabled = true;
        return tp;
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        // The copy keeps the prefab's local position, rotation and scale here. NGUI's AddChild
        // resets them to zero, identity and one under the new parent.
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        go.name = prefab.name;
        go.transform.SetParent(parent.transform, false);
        go.layer = parent.layer;
        return go;
    }
    public static int RandomRange(int min, int max) { return UnityEngine.Random.Range(min, max + 1); }
    public static Camera FindCameraForLayer(int layer)
    {
        var cams = UnityEngine.Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>();
        return cams.FirstOrDefault(c => c.gameObject.layer == layer) ?? Camera.main;
    }
}
