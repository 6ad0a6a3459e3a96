/*
 * Provides keyframe animation for engine objects. An animation holds per-element translation,
 * rotation and scale keys, each object's BrumeAnimationStates records which animation it plays and
 * how far along it is, and the static manager advances registered objects each frame. Move
 * converts elapsed milliseconds to seconds and wraps or clamps the time. Apply then interpolates
 * the keys around that time (linearly for position and scale, spherically for rotation) and writes
 * the pose onto the object or its named children. Key-frame and end callbacks are raised after
 * posing, and an object leaves the manager when a non-looping animation ends.
 */
using System;
using System.Collections.Generic;

namespace Brume
{
    public delegate void BrumeObjectSimpleDelegate(BrumeObject obj);
    public delegate void BrumeObjectMoveDelegate(BrumeObject obj, float fElapsedTime);
    public delegate void BrumeCollisionDelegate(BrumeObject obj, BrumeCollisionShape otherShape, List<BrumeCollisionContact> contacts);

    public struct BrumeTranslationKey
    {
        /// <summary>Seconds from the start of the animation.</summary>
        public double Time;
        public BrumeVector Translation;
    }

    public struct BrumeRotationKey
    {
        public double Time;
        public BrumeQuaternion Rotation;
    }

    public struct BrumeScaleKey
    {
        public double Time;
        public BrumeVector Scale;
    }

    /// <summary>
    /// Keys for one element: the animated object itself when Name is empty or its own name,
    /// otherwise the child of that name.
    /// </summary>
    public struct BrumeAnimatedElement
    {
        /// <summary>
        /// Matched against the animated object's own name first, then looked up with
        /// FindChildByName.
        /// </summary>
        public string Name;
        /// <summary>
        /// Each key array must be in ascending time order for Find to pick the right pair; a null
        /// or empty array leaves that channel of the target untouched.
        /// </summary>
        public BrumeTranslationKey[] TranslationKeys;
        public BrumeRotationKey[] RotationKeys;
        public BrumeScaleKey[] ScaleKeys;
    }

    /// <summary>A keyframe animation; TotalTime and key times are in seconds.</summary>
    public class BrumeAnimation
    {
        public string Name;
        /// <summary>
        /// Move clamps or wraps the play time at this value. A looping animation with TotalTime 0
        /// is treated like a once animation and ends immediately.
        /// </summary>
        public double TotalTime;
        public BrumeAnimatedElement[] AnimatedElements;

        /// <summary>
        /// For each animated object, holds the element targets resolved on the first Apply, in
        /// AnimatedElements order; a target is null when no child of that name was found.
        /// </summary>
        private readonly Dictionary<BrumeObject, BrumeObject[]> targets = new Dictionary<BrumeObject, BrumeObject[]>();

        /// <summary>Forgets the elements' objects found for this animated object.</summary>
        public void ResetCache(BrumeObject obj)
        {
            // Needed after the object's children change; otherwise Apply keeps posing the objects
            // found earlier and skipping those not found.
            targets.Remove(obj);
        }

        /// <summary>Sets every element's object to its pose at the given time.</summary>
        internal void Apply(BrumeObject obj, double time)
        {
            if (AnimatedElements == null)
            {
                return;
            }
            BrumeObject[] found;
            if (!targets.TryGetValue(obj, out found))
            {
                found = new BrumeObject[AnimatedElements.Length];
                for (int i = 0; i < found.Length; i++)
                {
                    string name = AnimatedElements[i].Name;
                    // An element naming nothing or the object itself drives the object. Any other
                    // name that finds no child stays null and is skipped on every frame.
                    found[i] = String.IsNullOrEmpty(name) || name == obj.Name ? obj : obj.FindChildByName(name, true);
                }
                targets[obj] = found;
            }
            for (int i = 0; i < found.Length; i++)
            {
                BrumeObject target = found[i];
                BrumeAnimatedElement element = AnimatedElements[i];
                if (target == null)
                {
                    continue;
                }
                int key, next;
                float t;
                if (Find(element.TranslationKeys, k => k.Time, time, out key, out next, out t))
                {
                    target.Pos = BrumeVector.Lerp(element.TranslationKeys[key].Translation, element.TranslationKeys[next].Translation, t);
                }
                if (Find(element.RotationKeys, k => k.Time, time, out key, out next, out t))
                {
                    // The rows of the rotation matrix become the object's right, up and direction
                    // vectors.
                    BrumeMatrix m = BrumeMatrix.RotationQuaternion(BrumeQuaternion.Slerp(element.RotationKeys[key].Rotation, element.RotationKeys[next].Rotation, t));
                    target.Right = new BrumeVector(m.M11, m.M12, m.M13);
                    target.Up = new BrumeVector(m.M21, m.M22, m.M23);
                    target.Dir = new BrumeVector(m.M31, m.M32, m.M33);
                }
                if (Find(element.ScaleKeys, k => k.Time, time, out key, out next, out t))
                {
                    BrumeVector scale = BrumeVector.Lerp(element.ScaleKeys[key].Scale, element.ScaleKeys[next].Scale, t);
                    target.HasGlobalSize = false;
                    target.XSize = scale.X;
                    target.YSize = scale.Y;
                    target.ZSize = scale.Z;
                }
            }
        }

        /// <summary>
        /// Finds the keys around the time (keys in time order) and the fraction between them.
        /// Before the first key or after the last, both are that key.
        /// </summary>
        private static bool Find<T>(T[] keys, Func<T, double> timeOf, double time, out int key, out int next, out float t)
        {
            key = next = 0;
            t = 0;
            if (keys == null || keys.Length == 0)
            {
                return false;
            }
            // Walks to the first key later than the time, stopping at the last key.
            while (next < keys.Length - 1 && timeOf(keys[next]) <= time)
            {
                next++;
            }
            // Example with keys at 0, 1 and 2 s: time 1.5 ends with next 2 and key 1, span 1 and
            // fraction 0.5. Time 3 ends with key = next = 2 and fraction 0, holding the last pose,
            // and time -1 holds the first key.
            key = next > 0 && timeOf(keys[next]) > time ? next - 1 : next;
            double span = timeOf(keys[next]) - timeOf(keys[key]);
            // The fraction is clamped to 0..1, and equal key times give 0, so there is no division
            // by zero.
            t = span > 0 ? (float)Math.Min(1, Math.Max(0, (time - timeOf(keys[key])) / span)) : 0;
            return true;
        }
    }

    public class BrumeAnimationStates
    {
        public BrumeAnimation TargetAnimation;
        /// <summary>
        /// Multiplies the elapsed time, so 2 plays twice as fast.
        /// </summary>
        public float Speed = 1;
        /// <summary>Seconds played so far.</summary>
        public double CurrentTime;
        /// <summary>
        /// Move sets this when a once animation ends, and skips the object while it stays true.
        /// </summary>
        public bool Terminated;
        public BrumeAnimationParams PlayMode = BrumeAnimationParams.ONCE;
    }

    /// <summary>Plays the animations of the objects that have one.</summary>
    public static class BrumeAnimationManager
    {
        private static readonly List<BrumeObject> objects = new List<BrumeObject>();

        public static void AddObject(BrumeObject obj)
        {
            if (!objects.Contains(obj))
            {
                objects.Add(obj);
            }
        }

        public static void RemoveObject(BrumeObject obj)
        {
            objects.Remove(obj);
        }

        /// <summary>
        /// Advances every animation by the elapsed milliseconds times its speed and poses its
        /// objects. Passing a key raises AnimationKeyFrame; a once-animation that reaches its end
        /// stops there and raises AnimationEnd; a looping one starts again.
        /// </summary>
        public static void Move(float fElapsedTime)
        {
            // Iterating over a copy lets callbacks add or remove objects during the pass, and the
            // Contains check skips objects removed earlier in the same pass.
            foreach (BrumeObject obj in objects.ToArray())
            {
                BrumeAnimationStates states = obj.AnimationStates;
                BrumeAnimation animation = states.TargetAnimation;
                if (animation == null || states.Terminated || !objects.Contains(obj))
                {
                    continue;
                }
                double before = states.CurrentTime;
                // Elapsed time arrives in milliseconds. Example: 500 ms at speed 1, starting from
                // 1.8 s, gives 2.3 s.
                double time = before + fElapsedTime / 1000.0 * states.Speed;
                bool ended = time >= animation.TotalTime;
                if (ended && states.PlayMode == BrumeAnimationParams.LOOP && animation.TotalTime > 0)
                {
                    // Continuing the example with TotalTime 2 in LOOP mode, 2.3 wraps to 0.3 and
                    // the animation keeps playing.
                    time %= animation.TotalTime;
                    ended = false;
                }
                else if (ended)
                {
                    // Once mode, or a zero-length loop, clamps the time to the end so Apply shows
                    // the last pose.
                    time = animation.TotalTime;
                }
                states.CurrentTime = time;
                animation.Apply(obj, time);

                // Both key-frame callbacks fire at most once per frame, however many keys were
                // passed.
                if (PassesKey(animation, before, time))
                {
                    obj.OnAnimationKeyFrame();
                    obj.OnAfterAnimationKeyFrame();
                }
                if (ended)
                {
                    states.Terminated = true;
                    // The object leaves the manager, so playing again needs AddObject and a
                    // cleared Terminated flag.
                    objects.Remove(obj);
                    obj.OnAnimationEnd();
                }
            }
        }

        private static bool PassesKey(BrumeAnimation animation, double before, double time)
        {
            if (animation.AnimatedElements == null)
            {
                return false;
            }
            foreach (BrumeAnimatedElement element in animation.AnimatedElements)
            {
                if (Passes(element.TranslationKeys, k => k.Time, before, time) || Passes(element.RotationKeys, k => k.Time, before, time)
                    || Passes(element.ScaleKeys, k => k.Time, before, time))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool Passes<T>(T[] keys, Func<T, double> timeOf, double before, double time)
        {
            if (keys != null)
            {
                foreach (T key in keys)
                {
                    // A key exactly at 'before' is not counted, so a key reached at the end of one
                    // frame does not fire again on the next. Because play starts at 0, a key at 0
                    // is passed only after a loop wraps. After a wrap from 1.8 to 0.3 s, keys
                    // after 1.8 and keys up to 0.3 both count.
                    double t = timeOf(key);
                    // A loop that wrapped passes the keys after 'before' and those up to 'time'.
                    if (time >= before ? (t > before && t <= time) : (t > before || t <= time))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
