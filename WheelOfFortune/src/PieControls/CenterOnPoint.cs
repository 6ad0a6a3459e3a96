/*
 * Keeps a Canvas child centred on a given point: setting the point offsets Canvas.Left and
 * Canvas.Top by half the element's current size, and a SizeChanged handler repeats that offset
 * whenever the element is resized.
 */
using System.Windows;
using System.Windows.Controls;

namespace WheelOfFortune.PieControls
{
	public class CenterOnPoint
	{
		public static void SetCenterPoint(UIElement element, Point value)
		{
			element.SetValue(CenterPointProperty, value);
		}
		public static Point GetCenterPoint(UIElement element)
		{
			return (Point)element.GetValue(CenterPointProperty);
		}

		public static readonly DependencyProperty CenterPointProperty =
			DependencyProperty.RegisterAttached("CenterPoint", typeof(Point), typeof(CenterOnPoint), new PropertyMetadata(new Point(), OnPointChanged));

		private static void OnPointChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var element = (FrameworkElement)d;
			// Removing before adding keeps exactly one handler attached, even when the point is
			// set repeatedly.
			element.SizeChanged -= OnSizeChanged;
			element.SizeChanged += OnSizeChanged;
			var point = (Point)e.NewValue;
			element.SetValue(Canvas.LeftProperty, point.X - element.ActualWidth / 2);
			element.SetValue(Canvas.TopProperty, point.Y - element.ActualHeight / 2);
		}

		private static void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			var element = (FrameworkElement)sender;
			var point = GetCenterPoint(element);
			element.SetValue(Canvas.LeftProperty, point.X - e.NewSize.Width / 2);
			element.SetValue(Canvas.TopProperty, point.Y - e.NewSize.Height / 2);
		}
	}
}
