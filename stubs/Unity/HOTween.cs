// Stand-in for the HOTween tween library: HOTween.To moves a Vector3 property of its target over the
// engine's frames with the named ease.
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType { Linear, EaseInExpo }

    public static class HOTween
    {
        /// <summary>
        /// This returns nothing, unlike HOTween, whose To returns the tween it started.
        /// </summary>
        public static void To(object target, float duration, string property, Vector3 endValue, bool isRelative, EaseType easeType, float delay)
        {
            PropertyInfo prop = target.GetType().GetProperty(property);
            Vector3 start = Vector3.zero, end = endValue;
            float elapsed = -delay;
            bool begun = false;
            System.Action tick = null;
            tick = () =>
            {
                if (target is Object o && o == null) { Engine.tweens -= tick; return; }
                elapsed += Time.deltaTime;
                if (elapsed < 0) return;
                if (!begun) { begun = true; start = (Vector3)prop.GetValue(target); if (isRelative) end = start + endValue; }
                float t = duration <= 0 ? 1f : Mathf.Clamp01(elapsed / duration);
                float eased = easeType == EaseType.EaseInExpo ? (t == 0 ? 0 : (float)System.Math.Pow(2, 10 * (t - 1))) : t;
                prop.SetValue(target, start + (end - start) * (t >= 1 ? 1f : eased));
                if (t >= 1) Engine.tweens -= tick;
            };
            Engine.tweens += tick;
        }
    }
}
