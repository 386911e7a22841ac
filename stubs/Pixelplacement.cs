// Stand-in for the Pixelplacement tween and spline asset: a closed spline through anchor points, and
// tweens that move a transform along it or along a line over game time, advanced by the player loop.
using System;
using System.Collections.Generic;
using Pixelplacement.TweenSystem;
using UnityEngine;

namespace Pixelplacement
{
    public class Spline : MonoBehaviour
    {
        // Stand-in only: the track's anchor points, set by the scene; the last one leads back to the first.
        public Vector3[] anchors;

        /// <summary>
        /// Moves along straight lines between the anchors, where the asset's spline curves through
        /// them.
        /// </summary>
        public Vector3 GetPosition(float percentage)
        {
            float at = (percentage % 1f + 1f) % 1f * anchors.Length;
            int i = (int)at;
            return anchors[i] + (anchors[(i + 1) % anchors.Length] - anchors[i]) * (at - i);
        }
    }

    public static class Tween
    {
        public enum LoopType
        {
            None
        }

        public static Func<float, float> EaseOutStrong => t => 1f - MathF.Pow(1f - t, 4);

        /// <summary>
        /// This stub ignores faceDirection, loop and startCallback. The asset turns the target
        /// along its path when faceDirection is set and calls startCallback when the tween begins.
        /// </summary>
        public static TweenBase Spline(Spline spline, Transform target, float startPercentage, float endPercentage,
            bool faceDirection, float duration, float delay, Func<float, float> easeCurve, LoopType loop,
            Action startCallback, Action completeCallback) =>
            TweenBase.Run(target, t => spline.GetPosition(startPercentage + (endPercentage - startPercentage) * t),
                duration, delay, easeCurve, completeCallback);

        public static TweenBase Position(Transform target, Vector3 endValue, float duration, float delay,
            Func<float, float> easeCurve, LoopType loop, Action startCallback, Action completeCallback)
        {
            Vector3 start = target.position;
            return TweenBase.Run(target, t => start + (endValue - start) * t, duration, delay, easeCurve, completeCallback);
        }
    }
}

namespace Pixelplacement.TweenSystem
{
    public class TweenBase
    {
        private static readonly List<TweenBase> Running = new List<TweenBase>();
        private static TweenEngine _engine;

        private Transform _target;
        private Func<float, Vector3> _positionAt;
        private float _duration;
        private float _delay;
        private Func<float, float> _ease;
        private Action _completed;
        private float _time;

        internal static TweenBase Run(Transform target, Func<float, Vector3> positionAt, float duration, float delay,
            Func<float, float> ease, Action completed)
        {
            if (!_engine)
            {
                var engine = new GameObject("(Tween Engine)");
                UnityEngine.Object.DontDestroyOnLoad(engine);
                _engine = engine.AddComponent<TweenEngine>();
            }

            var tween = new TweenBase
            {
                _target = target, _positionAt = positionAt, _duration = duration, _delay = delay, _ease = ease,
                _completed = completed
            };
            Running.Add(tween);
            return tween;
        }

        // Halts the tween where it is, without its complete callback.
        public void Stop() => Running.Remove(this);

        private void Advance()
        {
            _time += Time.deltaTime;
            float t = Math.Clamp((_time - _delay) / _duration, 0f, 1f);
            _target.position = _positionAt(_ease?.Invoke(t) ?? t);
            if (t < 1f)
            {
                return;
            }

            Running.Remove(this);
            _completed?.Invoke();
        }

        private class TweenEngine : MonoBehaviour
        {
            private void Update()
            {
                foreach (TweenBase tween in Running.ToArray())
                {
                    tween.Advance();
                }
            }
        }
    }
}
