// A small working replacement for DOTween (DG.Tweening): DOMoveY moves a transform's y to a value
// over a duration, evenly, as the stand-in's frames run.
using System;
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOMoveY(this Transform target, float endValue, float duration)
        {
            Engine.Schedule(target.gameObject, MoveY(target, endValue, duration), false);
        }

        private static IEnumerator MoveY(Transform target, float endValue, float duration)
        {
            float startValue = target.position.y;
            for (float time = Time.deltaTime; ; time += Time.deltaTime)
            {
                Vector3 position = target.position;
                position.y = startValue + (endValue - startValue) * Math.Min(1, time / duration);
                target.position = position;
                if (time >= duration) yield break;
                yield return null;
            }
        }
    }
}
