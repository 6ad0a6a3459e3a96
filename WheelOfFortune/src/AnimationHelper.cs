/*
 * Pops a WPF element into view by scaling it from zero to full size about its centre with an
 * elastic ease-out, so it overshoots and springs back before settling.
 */
using System;
using System.Windows;
using System.Windows.Media;   // Für das RenderTransform
using System.Windows.Media.Animation;  // Für die Animation

namespace WheelOfFortune
{
    class AnimationHelper
    {
        public static void Popup(FrameworkElement border, long timeMs, Double springiness)
        {
            // A centred origin makes it grow outward from the middle, not from the top-left
            // corner.
            border.RenderTransformOrigin = new Point(0.5, 0.5);

            var transform = new ScaleTransform();
            transform.ScaleX = 0.0;
            transform.ScaleY = 0.0;

            border.RenderTransform = transform;

            var animation = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromMilliseconds(timeMs)));
            animation.EasingFunction = new ElasticEase { EasingMode = EasingMode.EaseOut, Springiness = springiness };

            transform.BeginAnimation(ScaleTransform.ScaleXProperty, animation);
            transform.BeginAnimation(ScaleTransform.ScaleYProperty, animation);
        }
    }
}
