// Stand-in for the game's third-party packages: Prime31's Flurry analytics plugin (records each event name)
// and the bl_HUDText floating-text package (keeps the texts it shows over their targets until they expire).
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class FlurryAnalytics
    {
        /// <summary>Every event logged, in order.</summary>
        public static readonly List<string> loggedEvents = new List<string>();

        public static void logEvent(string eventName) => loggedEvents.Add(eventName);
    }
}

/// <summary>One floating text: what to show, over which target, and how.</summary>
public class HUDTextInfo
{
    public Transform Target;
    public string Text;
    /// <summary>Which side the text drifts to: the game's bl_Guidance value (that enum lives in the game's scripts).</summary>
    public System.Enum Side;
    public bl_HUDText.TextAnimationType AnimationType;
    public Color Color = Color.white;
    public int Size;
    public float Speed, VerticalAceleration, VerticalPositionOffset, VerticalFactorScale, ExtraDelayTime, FadeSpeed, ExtraFloatSpeed;

    public HUDTextInfo(Transform target, string text)
    {
        Target = target;
        Text = text;
    }
}

/// <summary>Shows texts over their targets: each stays showTime seconds (plus a positive ExtraDelayTime) of game time.</summary>
public class bl_HUDText : MonoBehaviour
{
    public enum TextAnimationType { PingPong }

    public sealed class ShownText
    {
        public HUDTextInfo info;
        public float remaining;
    }

    public float showTime = 1.5f;
    /// <summary>The texts on screen now, oldest first, with the seconds each has left.</summary>
    public readonly List<ShownText> texts = new List<ShownText>();

    public void NewText(HUDTextInfo info) =>
        texts.Add(new ShownText { info = info, remaining = showTime + Mathf.Max(0f, info.ExtraDelayTime) });

    void Update()
    {
        for (int i = texts.Count - 1; i >= 0; i--)
        {
            texts[i].remaining -= Time.deltaTime;
            if (texts[i].remaining <= 0f || texts[i].info.Target == null) texts.RemoveAt(i);
        }
    }
}

public static class bl_UHTUtils
{
    /// <summary>The scene's floating-text HUD; one is made if the scene has none.</summary>
    public static bl_HUDText GetHUDText => Engine.Find<bl_HUDText>() ?? new GameObject("HUDText").AddComponent<bl_HUDText>();
}
