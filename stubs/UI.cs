// Stand-in for Unity's UI module (UnityEngine.UI, with CanvasRenderer): the members the
// game's scripts call, run by the host in example/. Widgets only remember what they were told; nothing is drawn.
using System.Collections;

namespace UnityEngine
{
    /// <summary>Holds the alpha a Graphic is drawn with.</summary>
    public sealed class CanvasRenderer : Component
    {
        float alpha = 1f;
        public void SetAlpha(float alpha) => this.alpha = alpha;
        public float GetAlpha() => alpha;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        Coroutine fade;

        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        /// <summary>Fades canvasRenderer's alpha to alpha over duration seconds of game time (at once if inactive).</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (fade != null) StopCoroutine(fade);
            fade = null;
            if (duration <= 0f || !Engine.Running(gameObject)) { canvasRenderer.SetAlpha(alpha); return; }
            fade = StartCoroutine(Fade(canvasRenderer.GetAlpha(), alpha, duration));
        }

        IEnumerator Fade(float from, float to, float duration)
        {
            for (float t = 0f; t < duration;)
            {
                yield return null;
                t += Time.deltaTime;
                canvasRenderer.SetAlpha(Mathf.Lerp(from, to, t / duration));
            }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }
}
