// Stand-in for DOTween's shortcut extensions (DG.Tweening; the library is not available here): the DO... calls on engine objects.
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener MakeFloat(object target, DOGetter<float> get, DOSetter<float> set, float end, float duration)
        {
            return DOTween.Make(target, get, set, end, duration, (a, b, k) => a + (b - a) * k);
        }
        static Vector3 LerpVector3(Vector3 a, Vector3 b, float k) { return new Vector3(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k, a.z + (b.z - a.z) * k); }

        // One axis (0 x, 1 y, 2 z) of a Vector3 property.
        static Tweener Axis(Transform t, Func<Vector3> get, Action<Vector3> set, int i, float end, float duration, bool snapping = false)
        {
            return MakeFloat(t, () => i == 0 ? get().x : i == 1 ? get().y : get().z, x =>
            {
                Vector3 v = get();
                if (snapping) x = (float)Math.Round(x);
                if (i == 0) v.x = x; else if (i == 1) v.y = x; else v.z = x;
                set(v);
            }, end, duration);
        }

        // Shakes and punches: offsets at vibrato points a second, shrinking to nothing; the last point is the start value.
        static Tweener Wobble(object target, Func<Vector3> get, Action<Vector3> set, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut, bool punch, bool snapping = false)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            var pts = new Vector3[n + 1];
            // Here randomness scales each axis's offset by a random factor, whereas DOTween's
            // shakes use it to turn the shake direction by up to that many degrees.
            float r = punch ? 0 : Math.Clamp(randomness, 0, 180) / 180;
            for (int i = 1; i < n; i++)
            {
                float amp = (fadeOut ? 1 - (float)i / n : 1) * (i % 2 == 1 ? 1 : -1);
                pts[i] = new Vector3(strength.x * amp * (1 - r + r * Random.Range(-1f, 1f)), strength.y * amp * (1 - r + r * Random.Range(-1f, 1f)),
                    strength.z * amp * (1 - r + r * Random.Range(-1f, 1f)));
            }
            Vector3 a = default;
            return new Tweener(target, duration, () => a = get(), k =>
            {
                float x = Math.Clamp(k, 0, 1) * n;
                int i = Math.Min((int)x, n - 1);
                Vector3 v = k >= 1 ? a : a + LerpVector3(pts[i], pts[i + 1], x - i);
                set(snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v);
            });
        }

        static Func<Vector3> Euler(Transform t) { return () => t.localRotation.eulerAngles; }
        static Action<Vector3> SetEuler(Transform t) { return v => t.localRotation = Quaternion.Euler(v); }

        // Transform
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position, v => target.position = v, 1, endValue, duration, snapping);
        }
        /// <summary>
        /// Unlike DOTween, the local move shortcuts here take no snapping argument.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) { return Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration); }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) { return Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration); }
        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration) { return Axis(target, () => target.localPosition, v => target.localPosition = v, 2, endValue, duration); }
        public static Tweener DOScaleX(this Transform target, float endValue, float duration) { return Axis(target, () => target.localScale, v => target.localScale = v, 0, endValue, duration); }
        public static Tweener DOScaleY(this Transform target, float endValue, float duration) { return Axis(target, () => target.localScale, v => target.localScale = v, 1, endValue, duration); }
        public static Tweener DOScaleZ(this Transform target, float endValue, float duration) { return Axis(target, () => target.localScale, v => target.localScale = v, 2, endValue, duration); }
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, LerpVector3);
        }

        // World rotation by Euler angles, each one the short way round.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            // DOTween's DORotate also takes a RotateMode argument, which this stub lacks.
            Vector3 a = default, b = default;
            Func<float, float, float> to = (s, e) => s + ((e - s) % 360 + 540) % 360 - 180;
            return new Tweener(target, duration, () => { a = target.rotation.eulerAngles; b = new Vector3(to(a.x, endValue.x), to(a.y, endValue.y), to(a.z, endValue.z)); },
                k => target.rotation = Quaternion.Euler(k == 1 ? endValue : LerpVector3(a, b, k)));
        }

        // A sequence, as in DOTween: numJumps arcs of height jumpPower on the way from the start position to endValue, landing on it.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            // DOTween's DOJump also takes a snapping argument, which this stub lacks.
            Vector3 a = default;
            Tweener arc = new Tweener(null, duration, () => a = target.position, k =>
            {
                if (k == 1) { target.position = endValue; return; }
                float f = k * numJumps % 1;
                Vector3 p = LerpVector3(a, endValue, k);
                p.y += jumpPower * 4 * f * (1 - f);
                target.position = p;
            }).SetEase(Ease.Linear);
            Sequence s = DOTween.Sequence().Append(arc).SetEase(Ease.OutQuad);
            s.target = target;
            return s;
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato)
        {
            // Randomness and fade-out are fixed at 90 and true, which are DOTween's defaults, and
            // no argument here has a default value, unlike DOTween's DOShakeScale.
            return Wobble(target, () => target.localScale, v => target.localScale = v, duration, new Vector3(strength, strength, strength), vibrato, 90, true, false);
        }
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength, int vibrato, float randomness = 90, bool fadeOut = true)
        {
            return Wobble(target, Euler(target), SetEuler(target), duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut, false);
        }
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            return Wobble(target, () => target.localPosition, v => target.localPosition = v, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut, false, snapping);
        }
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration)
        {
            // Vibrato is fixed at 10, DOTween's default, and there is no elasticity argument such
            // as DOTween's DOPunchRotation has.
            return Wobble(target, Euler(target), SetEuler(target), duration, punch, 10, 0, true, true);
        }

        // RectTransform
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            // Unlike DOTween, DOAnchorPosX and DOAnchorPosY take no snapping argument here.
            return MakeFloat(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration);
        }
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return MakeFloat(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);
        }

        // Camera
        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return MakeFloat(target, () => target.orthographicSize, x => target.orthographicSize = x, endValue, duration);
        }
        public static Tweener DOShakeRotation(this Camera target, float duration, float strength, int vibrato)
        {
            // Randomness and fade-out are fixed at 90 and true, DOTween's defaults, with no
            // arguments to change them, unlike DOTween's camera DOShakeRotation.
            return Wobble(target, Euler(target.transform), SetEuler(target.transform), duration, new Vector3(strength, strength, strength), vibrato, 90, true, false);
        }

        // Image and Text (Graphic), CanvasGroup, Material, AudioSource
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return MakeFloat(target, () => target.color.a, x => { Color c = target.color; c.a = x; target.color = c; }, endValue, duration);
        }
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Make(target, () => target.color, c => target.color = c, endValue, duration, LerpColor);
        }
        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return DOTween.Make(target, () => target.color, c => target.color = c, endValue, duration, LerpColor);
        }
        static Color LerpColor(Color a, Color b, float k)
        {
            return new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k);
        }
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return MakeFloat(target, () => target.fillAmount, x => target.fillAmount = x, endValue, duration);
        }
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return MakeFloat(target, () => target.alpha, x => target.alpha = x, endValue, duration);
        }
        public static Tweener DOFade(this Material target, float endValue, string property, float duration)
        {
            return MakeFloat(target, () => target.GetColor(property).a, x => { Color c = target.GetColor(property); c.a = x; target.SetColor(property, c); }, endValue, duration);
        }
        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return MakeFloat(target, () => target.GetFloat(property), x => target.SetFloat(property, x), endValue, duration);
        }
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return MakeFloat(target, () => target.volume, x => target.volume = x, endValue, duration);
        }

        // Kills the running tweens whose target this is (after completing them when complete is true); returns how many.
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
    }
}
