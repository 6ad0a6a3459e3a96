/*
 * Applies one of a fixed set of Pinta image effects to a picture. Execute wraps the picture's
 * current bitmap and a new blank bitmap of the same size, picks an effect with preset arguments
 * from the enum value, and renders from the original into the new bitmap. It then calls Backup and
 * swaps the result into the picture.
 */
using Pinta.ImageManipulation.Effects;
using System.Drawing;
using Pinta.ImageManipulation;

namespace IQ.Commands
{
    class StaticEffectCommands
    {
        /// <summary>
        /// Names the effects Execute can choose; each value except None has its own case in the
        /// switch.
        /// </summary>
        public enum StaticEffect
        {
            BlackAndWhite,
            Sepia,
            Relief,
            Outline,
            PencilSketch,
            OilPainting,
            GlowEffect,
            InvertColors,
            AutoLevel,
            FrostedGlass,
            SoftenPortrait,
            EdgeDetect,
            Emboss,
            Sharpen,
            None
        }

        public static void Execute(IQLib.Picture picture, StaticEffect effectType)
        {

            Bitmap orginalBitmap = picture.Image as Bitmap;
            // The result bitmap takes the original's width and height, so the effect renders into
            // a canvas of matching size.
            Bitmap resultBitmap = new Bitmap(orginalBitmap.Width, orginalBitmap.Height);

            BitmapWrapper source = new BitmapWrapper(orginalBitmap);
            BitmapWrapper destination = new BitmapWrapper(resultBitmap);

            // Both wrappers are begun before Render and ended after it, so the whole render runs
            // between each wrapper's paired BeginUpdate and EndUpdate calls.
            source.BeginUpdate();
            destination.BeginUpdate();

            BaseEffect effect = null;

            // Each case builds its effect with fixed constructor arguments, so callers choose only
            // which effect runs, not its settings.
            switch (effectType)
            {
                case StaticEffect.BlackAndWhite:
                    effect = new BlackAndWhiteEffect();
                    break;
                case StaticEffect.Sepia:
                    effect = new SepiaEffect();
                    break;
                case StaticEffect.Sharpen:
                    effect = new SharpenEffect(2);
                    break;
                case StaticEffect.Emboss:
                    effect = new EmbossEffect(0.00);
                    break;
                case StaticEffect.EdgeDetect:
                    effect = new EdgeDetectEffect(45.00);
                    break;
                case StaticEffect.FrostedGlass:
                    effect = new FrostedGlassEffect(5);
                    break;
                case StaticEffect.Relief:
                    effect = new ReliefEffect(45.00);
                    break;


                case StaticEffect.Outline:
                    effect = new OutlineEffect(3, 50);
                    break;

                case StaticEffect.PencilSketch:
                    effect = new PencilSketchEffect(2, 0);
                    break;

                case StaticEffect.OilPainting:
                    effect = new OilPaintingEffect(3, 50);
                    break;

                case StaticEffect.GlowEffect:
                    effect = new GlowEffect(6, 10, 10);
                    break;

                case StaticEffect.InvertColors:
                    effect = new InvertColorsEffect();
                    break;

                case StaticEffect.AutoLevel:
                    effect = new AutoLevelEffect();
                    break;

                case StaticEffect.SoftenPortrait:
                    effect = new SoftenPortraitEffect(5, 0, 10);
                    break;



            }

            effect.Render(source, destination);

            source.EndUpdate();
            destination.EndUpdate();

            // Backup runs while picture.Image still refers to the original bitmap; only afterwards
            // is the rendered copy assigned in its place.
            picture.Backup();
            picture.Image = resultBitmap;


        }
    }
}
