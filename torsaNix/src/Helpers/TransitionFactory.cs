/*
 * Builds short keyframed animations that move, turn or shrink a scene object, chosen either by a
 * text name or at random. CreateFromString maps a name to one of the private builders and
 * otherwise falls back to Create, which picks a builder at random. Each builder returns an
 * animation and a single animated element, both named after the object. Their keys start at time
 * zero from the object's current position, identity rotation or unit scale, and end at the
 * animation's total time. End positions are fixed vectors, independent of where the object
 * started.
 */
using System;

using torsaNix.Meshes;

using Brume;

namespace torsaNix.Helpers
{
    class TransitionFactory
    {
        /// <summary>
        /// Matching ignores case, so "MoveRight" and "moveright" give the same result; s must not
        /// be null because ToLower is called on it. Any name not listed, including an empty string,
        /// falls through to a random transition instead of an error.
        /// </summary>
        public static BrumeAnimation CreateFromString(BrumeObject o, string s)
        {
            switch (s.ToLower())
            {
                case "moveright":
                    return MoveRight(o);
                case "moveleft":
                    return MoveLeft(o);
                case "movetofront":
                    return MoveToFront(o);
                case "pageturnleft":
                    return PageTurnLeft(o);
                case "scaletozero":
                    return ScaleToZero(o);
                case "liftandmoveright":
                    return LiftAndMoveRight(o);
                case "rotatetofront":
                    return RotateToFront(o);
                case "none":
                    return None(o);
                default:
                    return Create(o);
            }
        }

        /// <summary>
        /// Next(0, 7) returns 0 to 6, which map one-to-one onto the seven cases, so None is never
        /// among the random choices.
        /// </summary>
        public static BrumeAnimation Create(BrumeObject o)
        {
            Random rnd = new Random();
            int i = rnd.Next(0, 7);
            switch (i)
            {
                case 0:
                    return LiftAndMoveRight(o);
                case 1:
                    return MoveRight(o);
                case 2:
                    return MoveLeft(o);
                case 3:
                    return RotateToFront(o);
                case 4:
                    return MoveToFront(o);
                case 5:
                    return PageTurnLeft(o);
                case 6:
                    return ScaleToZero(o);
                default:
                    return LiftAndMoveRight(o);
            }
        }

        /// <summary>
        /// Shrinks the object uniformly from full size to zero over a TotalTime of 0.7. Only scale
        /// keys are set, so position and rotation are not keyed by this animation.
        /// </summary>
        private static BrumeAnimation ScaleToZero(BrumeObject o)
        {

            float dur = 0.7f;
            BrumeAnimation anim = new BrumeAnimation();
            anim.Name = o.Name;
            anim.TotalTime = dur;

            anim.AnimatedElements = new BrumeAnimatedElement[1];
            anim.AnimatedElements[0].Name = o.Name;

            anim.AnimatedElements[0].ScaleKeys = new BrumeScaleKey[2];
            anim.AnimatedElements[0].ScaleKeys[0].Time = 0;
            anim.AnimatedElements[0].ScaleKeys[0].Scale = new BrumeVector(1, 1, 1);
            anim.AnimatedElements[0].ScaleKeys[1].Time = anim.TotalTime;
            anim.AnimatedElements[0].ScaleKeys[1].Scale = new BrumeVector(0, 0, 0);

            return anim;
        }

        /// <summary>
        /// Over 1.2, turns the object a third of a full circle (2π/3, 120 degrees) about the Y axis
        /// while moving it from its current position to (-3, 0, -3). Both tracks share the same two
        /// key times, so the turn and the move finish together.
        /// </summary>
        private static BrumeAnimation PageTurnLeft(BrumeObject o)
        {
            float dur = 1.2f;
            BrumeAnimation anim = new BrumeAnimation();
            anim.Name = o.Name;
            anim.TotalTime = dur;

            anim.AnimatedElements = new BrumeAnimatedElement[1];
            anim.AnimatedElements[0].Name = o.Name;

            anim.AnimatedElements[0].RotationKeys = new BrumeRotationKey[2];
            anim.AnimatedElements[0].RotationKeys[0].Time = 0;
            anim.AnimatedElements[0].RotationKeys[0].Rotation = BrumeQuaternion.Identity;
            anim.AnimatedElements[0].RotationKeys[1].Time = anim.TotalTime;
            anim.AnimatedElements[0].RotationKeys[1].Rotation = BrumeQuaternion.RotationAxis(new BrumeVector(0, 1, 0), (float)(2 * Math.PI / 3));

            anim.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[2];
            anim.AnimatedElements[0].TranslationKeys[0].Time = 0;
            anim.AnimatedElements[0].TranslationKeys[0].Translation = o.Pos;
            anim.AnimatedElements[0].TranslationKeys[1].Time = anim.TotalTime;
            anim.AnimatedElements[0].TranslationKeys[1].Translation = new BrumeVector(-3, 0, -3);

            return anim;
        }

        /// <summary>
        /// Moves the object from its position to (0, 0, 50) within 0.1, with no rotation or scale
        /// keys. This builder is reached only through the name "none" and never by the random pick.
        /// </summary>
        private static BrumeAnimation None(BrumeObject o)
        {

            float dur = 0.1f;
            BrumeAnimation anim = new BrumeAnimation();
            anim.Name = o.Name;
            anim.TotalTime = dur;

            anim.AnimatedElements = new BrumeAnimatedElement[1];
            anim.AnimatedElements[0].Name = o.Name;

            anim.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[2];
            anim.AnimatedElements[0].TranslationKeys[0].Time = 0;
            anim.AnimatedElements[0].TranslationKeys[0].Translation = o.Pos;         
            anim.AnimatedElements[0].TranslationKeys[1].Time = anim.TotalTime;
            anim.AnimatedElements[0].TranslationKeys[1].Translation = new BrumeVector(0, 0, 50);

            return anim;
        }

        /// <summary>
        /// Moves the object in a straight line from its position to (0, 0, -4) over a TotalTime of
        /// 1.
        /// </summary>
        private static BrumeAnimation MoveToFront(BrumeObject o)
        {
            double dur = 1;
            BrumeAnimation anim = new BrumeAnimation();
            anim.Name = o.Name;
            anim.TotalTime = dur;

            anim.AnimatedElements = new BrumeAnimatedElement[1];
            anim.AnimatedElements[0].Name = o.Name;

            anim.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[2];
            anim.AnimatedElements[0].TranslationKeys[0].Time = 0;
            anim.AnimatedElements[0].TranslationKeys[0].Translation = o.Pos;
            anim.AnimatedElements[0].TranslationKeys[1].Time = anim.TotalTime;
            anim.AnimatedElements[0].TranslationKeys[1].Translation = new BrumeVector(0, 0, -4);

            return anim;
        }

        /// <summary>
        /// Splits the one-unit duration at 4 * dur / 10 = 0.4. In that first stretch the object
        /// turns by π about the (1, 1, 0) axis while moving to (0, 0, -0.1); from 0.4 to 1.0 it
        /// moves on to (4, 0, -3).
        /// </summary>
        private static BrumeAnimation LiftAndMoveRight(BrumeObject o)
        {
            float dur = 1;
            BrumeAnimation anim = new BrumeAnimation();
            anim.Name = o.Name;
            anim.TotalTime = dur;


            anim.AnimatedElements = new BrumeAnimatedElement[1];
            anim.AnimatedElements[0].Name = o.Name;

            anim.AnimatedElements[0].RotationKeys = new BrumeRotationKey[3];
            anim.AnimatedElements[0].RotationKeys[0].Time = 0;
            anim.AnimatedElements[0].RotationKeys[0].Rotation = BrumeQuaternion.Identity;
            // The middle key time is derived from dur, so changing dur keeps the split at 40
            // percent of the run.
            anim.AnimatedElements[0].RotationKeys[1].Time = 4 * dur / 10;
            anim.AnimatedElements[0].RotationKeys[1].Rotation = BrumeQuaternion.RotationAxis(new BrumeVector(1, 1, 0), (float)(Math.PI));
            anim.AnimatedElements[0].RotationKeys[2].Time = anim.TotalTime;
            // This last rotation key repeats the middle one, so the orientation is held from 0.4
            // to the end instead of turning further.
            anim.AnimatedElements[0].RotationKeys[2].Rotation = BrumeQuaternion.RotationAxis(new BrumeVector(1, 1, 0), (float)(Math.PI));

            anim.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[3];
            anim.AnimatedElements[0].TranslationKeys[0].Time = 0;
            anim.AnimatedElements[0].TranslationKeys[0].Translation = o.Pos;
            anim.AnimatedElements[0].TranslationKeys[1].Time = 4 * dur / 10;
            anim.AnimatedElements[0].TranslationKeys[1].Translation = new BrumeVector(0, 0, -0.1f);
            anim.AnimatedElements[0].TranslationKeys[2].Time = anim.TotalTime;
            anim.AnimatedElements[0].TranslationKeys[2].Translation = new BrumeVector(4, 0, -3);

            return anim;
        }

        private static BrumeAnimation MoveRight(BrumeObject o)
        {
            float dur = 1;
            BrumeAnimation anim = new BrumeAnimation();
            anim.Name = o.Name;
            anim.TotalTime = dur;

            anim.AnimatedElements = new BrumeAnimatedElement[1];
            anim.AnimatedElements[0].Name = o.Name;

            anim.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[3];
            anim.AnimatedElements[0].TranslationKeys[0].Time = 0;
            anim.AnimatedElements[0].TranslationKeys[0].Translation = o.Pos;
            // With dur = 1 this key falls at 0.4. The object first reaches (0.5, 0, -0.1), then
            // covers the much longer stretch to (6, 0, 0) in the remaining 0.6.
            anim.AnimatedElements[0].TranslationKeys[1].Time = 4 * dur / 10;
            anim.AnimatedElements[0].TranslationKeys[1].Translation = new BrumeVector(0.5f, 0, -0.1f);
            anim.AnimatedElements[0].TranslationKeys[2].Time = anim.TotalTime;
            anim.AnimatedElements[0].TranslationKeys[2].Translation = new BrumeVector(6, 0, 0);

            return anim;
        }

        /// <summary>
        /// Mirrors MoveRight along X: the key times are the same, with the middle point at x = -0.5
        /// and the end at x = -6.
        /// </summary>
        private static BrumeAnimation MoveLeft(BrumeObject o)
        {
            float dur = 1;
            BrumeAnimation anim = new BrumeAnimation();
            anim.Name = o.Name;
            anim.TotalTime = dur;

            anim.AnimatedElements = new BrumeAnimatedElement[1];
            anim.AnimatedElements[0].Name = o.Name;

            anim.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[3];
            anim.AnimatedElements[0].TranslationKeys[0].Time = 0;
            anim.AnimatedElements[0].TranslationKeys[0].Translation = o.Pos;
            anim.AnimatedElements[0].TranslationKeys[1].Time = 4 * dur / 10;
            anim.AnimatedElements[0].TranslationKeys[1].Translation = new BrumeVector(-0.5f, 0, -0.1f);
            anim.AnimatedElements[0].TranslationKeys[2].Time = anim.TotalTime;
            anim.AnimatedElements[0].TranslationKeys[2].Translation = new BrumeVector(-6, 0, 0);

            return anim;
        }

        /// <summary>
        /// Translation and rotation run on separate key timings. The move to (0, 0, -6) spans the
        /// full duration of 1, while the spin about Z reaches π at 0.25 and 2π at 0.5. The object
        /// therefore completes one full turn in the first half and then only moves.
        /// </summary>
        private static BrumeAnimation RotateToFront(BrumeObject o)
        {
            double dur = 1;
            BrumeAnimation anim = new BrumeAnimation();
            anim.Name = o.Name;
            anim.TotalTime = dur;

            anim.AnimatedElements = new BrumeAnimatedElement[1];
            anim.AnimatedElements[0].Name = o.Name;

            anim.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[2];
            anim.AnimatedElements[0].TranslationKeys[0].Time = 0;
            anim.AnimatedElements[0].TranslationKeys[0].Translation = o.Pos;
            anim.AnimatedElements[0].TranslationKeys[1].Time = anim.TotalTime;
            anim.AnimatedElements[0].TranslationKeys[1].Translation = new BrumeVector(0, 0, -6);

            anim.AnimatedElements[0].RotationKeys = new BrumeRotationKey[3];
            anim.AnimatedElements[0].RotationKeys[0].Time = 0;
            anim.AnimatedElements[0].RotationKeys[0].Rotation = BrumeQuaternion.Identity;
            anim.AnimatedElements[0].RotationKeys[1].Time = anim.TotalTime / 4;
            // Passing through π at a quarter of the run splits the full turn into two half-turns
            // of equal length, 0.25 each.
            anim.AnimatedElements[0].RotationKeys[1].Rotation = BrumeQuaternion.RotationAxis(new BrumeVector(0, 0, 1), (float)Math.PI);
            anim.AnimatedElements[0].RotationKeys[2].Time = anim.TotalTime / 2;
            anim.AnimatedElements[0].RotationKeys[2].Rotation = BrumeQuaternion.RotationAxis(new BrumeVector(0, 0, 1), (float)(2 *Math.PI));

            return anim;
        }

    }
}
