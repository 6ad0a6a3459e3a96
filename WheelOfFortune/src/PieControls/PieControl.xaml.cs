/*
 * Draws a prize wheel as the control's background. Whenever Data is assigned, the collection
 * changes or a subscribed segment raises PropertyChanged, ResetPie runs CreatePiePathAndGeometries
 * on the dispatcher. That method builds a fresh Canvas with one wedge per segment sized by its
 * share of the total, a marker at each wedge edge, and a prize image or rotated label at each
 * wedge's middle angle, then decorative rings and a central hub image. The canvas is wrapped in a
 * VisualBrush and assigned to Background, so nothing is updated in place and every change rebuilds
 * the whole drawing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using WheelOfFortune.Convert;

namespace WheelOfFortune.PieControls
{
	public partial class PieControl : UserControl
	{
		ObservableCollection<PieSegment> values;

		public PieControl()
		{
			WheelImage = null;
			// Bindings in the XAML resolve against the control's own properties, such as
			// PopupBrush.
			this.DataContext = this;
			this.InitializeComponent();
		}

		/// <summary>
		/// The setter subscribes to the collection and to each segment present at assignment, then
		/// redraws; the assigned value must not be null because its CollectionChanged event is
		/// dereferenced.
		/// </summary>
		public ObservableCollection<PieSegment> Data
		{
			get { return values; }
			set
			{
				values = value;
				values.CollectionChanged += values_CollectionChanged;
				foreach (PieSegment pieSegment in values)
				{
					pieSegment.PropertyChanged += pieSegment_PropertyChanged;
				}
				ResetPie();
			}
		}

		public Brush PopupBrush
		{
			get { return (Brush)GetValue(PopupBrushProperty); }
			set { SetValue(PopupBrushProperty, value); }
		}

		List<FrameworkElement> items = new List<FrameworkElement>();

		public static readonly DependencyProperty PopupBrushProperty =
			DependencyProperty.Register("PopupBrush", typeof(Brush), typeof(PieControl));

		public void HighlightWinner()
		{
		}

		/// <summary>
		/// Angles start at -π/2, so the first wedge begins at the top and wedges run clockwise;
		/// startAngle tracks wedge edges, while startAngle2 and rot track wedge middles for placing
		/// and rotating content.
		/// </summary>
		private void CreatePiePathAndGeometries()
		{
			var canvas = new Canvas();
			canvas.Children.Clear();

			if (Data != null)
			{
				double total = PieCollectionHelper.GetTotal(Data);
				// A total of zero or less draws no wedges, only the rings and hub.
				if (total > 0)
				{
					double startAngle = -Math.PI / 2;
					double startAngle2 = -Math.PI / 2;
					double rot = 0;
					double totalRot = 0;
					double prevHalf = 0;
					Path path; double x, y; LineSegment lineSegment; double rotationAngle; ArcSegment arcSegment; LineSegment lineSegment2; PathFigure pathFigure; TransformGroup transformGroup;

					foreach (PieSegment segment in Data)
					{
						path = new Path();

						Geometry geometry;
						// A segment holding the entire total becomes a full ellipse, with no
						// marker, image or label.
						if (segment.Value == total)
							geometry = new EllipseGeometry(new Point(this.Width / 2, this.Height / 2), this.Width / 2, this.Height / 2);
						else
						{
							geometry = new PathGeometry();

							x = Math.Cos(startAngle) * (this.Width / 2) + (this.Width / 2);
							y = Math.Sin(startAngle) * (this.Height / 2) + (this.Height / 2);
							lineSegment = new LineSegment(new Point(x, y), true);
							// Sweep in degrees, e.g. a value of 25 out of a total of 100 gives 90.
							rotationAngle = segment.Value / total * 360;

							// Sine and Cosine uses radian angle, so we must convert back and forth
							startAngle += DegreeToRadian(rotationAngle);

							x = (Math.Cos(startAngle) * (this.Width / 2) + (this.Width / 2));
							y = (Math.Sin(startAngle) * (this.Height / 2)) + (this.Height / 2);
							// The large-arc flag is set above 180 degrees, so the longer of the
							// two possible arcs between the same points is drawn.
							arcSegment = new ArcSegment(new Point(x, y), new Size(this.Width / 2, this.Height / 2), rotationAngle, rotationAngle > 180, SweepDirection.Clockwise, false);
							lineSegment2 = new LineSegment(new Point(this.Width / 2, this.Height / 2), true);
							// The figure runs from the centre to the rim, along the arc and back
							// to the centre, forming one wedge.
							pathFigure = new PathFigure(new Point(this.Width / 2, this.Height / 2), new PathSegment[] { lineSegment, arcSegment, lineSegment2 }, false);

							((PathGeometry)geometry).Figures.Add(pathFigure);

							// Small dot on the wedge's trailing edge, placed at radius Width/2.1,
							// just inside the rim.
							var marker = new Ellipse();
							marker.Height = 10;
							marker.Width = 10;
							marker.Stroke = System.Windows.Media.Brushes.Blue;
							marker.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(248, 224, 202));
							marker.StrokeThickness = 2;

							canvas.Children.Add(marker);
							// Centrage en X
							var CenX = Math.Cos(startAngle) * this.Width / 2.1 + (this.Width / 2);
							var CenY = Math.Sin(startAngle) * this.Height / 2.1 + (this.Height / 2);
							// CenterPoint recentres the dot once its size is known; until layout
							// gives it a size, it sits at the same uncentred position as the
							// explicit Left and Top below.
							marker.SetValue(CenterOnPoint.CenterPointProperty, new Point(CenX, CenY));
							Canvas.SetLeft(marker, CenX);
							Canvas.SetTop(marker, CenY);
							Panel.SetZIndex(marker, 2);

							// totalRot is the step from the previous wedge's middle to this one's:
							// half the previous sweep plus half this sweep. E.g. sweeps of 90 then
							// 180 give steps of 45 and 135, so rot becomes 45 and then 180, each
							// wedge's middle measured clockwise from the top.
							if (totalRot == 0)
								totalRot = (segment.Value / total) * 360 / 2;
							else
								totalRot = prevHalf + (segment.Value / total) * 360 / 2;
							prevHalf = (segment.Value / total) * 360 / 2;

							rot += totalRot;

							// Kept in step with rot, in radians, so startAngle2 points at the
							// current wedge's middle.
							startAngle2 += DegreeToRadian(totalRot);

							Image img = null;
							if (segment.PrizeImage != null)
							{
								// Shrinks content once there are more than six segments, e.g. 12
								// segments give 0.5; six or fewer keep full size.
								float ratio = Math.Min(1, 6 * (1f / Data.Count()));

								var circle = new Ellipse();
								circle.Height = (int)(100 * ratio);
								circle.Width = circle.Height;
								circle.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, 0, 0, 0));
								circle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(50, 255, 255, 255));
								circle.StrokeThickness = 2;
								canvas.Children.Add(circle);

								// The divisor is 3 at six segments and falls by 0.045 per extra
								// segment, moving the images outward as wedges narrow; e.g. 12
								// segments give 2.73, about 0.37 of Width from the centre.
								var circleX = Math.Cos(startAngle2) * this.Width / (double)(3 - ((Data.Count() - 6)) * 0.045) + (this.Width / 2);
								var circleY = Math.Sin(startAngle2) * this.Height / (double)(3 - ((Data.Count() - 6)) * 0.045) + (this.Height / 2);
								circle.SetValue(CenterOnPoint.CenterPointProperty, new Point(circleX, circleY));
								Canvas.SetLeft(circle, circleX);
								Canvas.SetTop(circle, circleY);
								Panel.SetZIndex(circle, 2);

								img = segment.PrizeImage;
								// A WPF element can have only one parent, so a prize Image reused
								// on a redraw is first detached from the Viewbox built last time.
								var oldViewbox = img.Parent as Viewbox;
								if (oldViewbox != null)
									oldViewbox.Child = null;
								var viewbox = new Viewbox();
								viewbox.Width = 80;
								viewbox.Child = img;

								transformGroup = new TransformGroup();
								// Scaling and rotation both pivot on (40, 40), the centre of the
								// 80-wide viewbox, so the image turns to the wedge's middle angle
								// about its own centre.
								var st = new ScaleTransform(ratio, ratio, viewbox.Width / 2, viewbox.Width / 2);
								var rt = new RotateTransform(rot, viewbox.Width / 2, viewbox.Width / 2);
								transformGroup.Children.Add(st);
								transformGroup.Children.Add(rt);
								viewbox.RenderTransform = transformGroup;

								viewbox.SetValue(CenterOnPoint.CenterPointProperty, new Point(circleX, circleY));
								items.Add(viewbox);
								canvas.Children.Add(viewbox);
								Canvas.SetLeft(viewbox, circleX);
								Canvas.SetTop(viewbox, circleY);
								Panel.SetZIndex(viewbox, 3);
							}

							if(segment.PrizeImage == null)
							{
								// The placeholder is written onto the segment itself, so later
								// builds see it too.
								if(String.IsNullOrWhiteSpace(segment.Name))
									segment.Name = "???";

								// Labels sit at Width/3.5 from the centre along the wedge's
								// middle, e.g. about 143 for a width of 500.
								var labelX = Math.Cos(startAngle2) * (this.Width / 3.5) + (this.Width / 2);
								var labelY = Math.Sin(startAngle2) * (this.Height / 3.5) + (this.Height / 2);

								int threshold = 9;
								int nameAsIntValue;
								// TryParse leaves 0 on failure, so text names and the name "0"
								// both count as non-numeric; numeric names get a horizontal
								// TextBlock, which has white text only when the segment colour is
								// exactly black, and all other names get a VerticalTextBlock.
								int.TryParse(segment.Name, out nameAsIntValue);
								bool isNameNumeric = nameAsIntValue != 0;
								int fontSize = 24;

								FrameworkElement label;
								if (isNameNumeric)
								{
									label = new TextBlock();
									if (segment.Color == System.Windows.Media.Colors.Black)
									{ (label as TextBlock).Foreground = System.Windows.Media.Brushes.White; }
									(label as TextBlock).Text = segment.Name;
									(label as TextBlock).FontSize = 12;
									if (!string.IsNullOrEmpty(segment.FontFamily))
									{
										(label as TextBlock).FontFamily = new FontFamily(segment.FontFamily);
									}
								}
								else
								{
									label = new VerticalTextBlock(fontSize);
									(label as VerticalTextBlock).Text = segment.Name;
									(label as VerticalTextBlock).FontSize = 30;
									if (!string.IsNullOrEmpty(segment.FontFamily))
									{
										(label as VerticalTextBlock).FontFamily = new FontFamily(segment.FontFamily);
									}
								}

								var verticalContainer = new Viewbox();
								var verticalContainerBorder = new Border();
								verticalContainerBorder.Child = verticalContainer;


								// Container width scales with 6/count, e.g. 70 at six segments and
								// 35 at twelve; numbers above 9 or below zero get double width.
								int ww = (int)((double)(6 / (double)Data.Count) * 70);
								if ((isNameNumeric == true && nameAsIntValue > threshold) || nameAsIntValue < 0)
								{
									ww = ww * 2;
								}
								verticalContainer.Width = ww;
								verticalContainer.Height = 150;
								verticalContainer.VerticalAlignment = System.Windows.VerticalAlignment.Top;
								verticalContainer.StretchDirection = StretchDirection.Both;
								verticalContainer.Child = label;

								// The translation first puts the centre of the container, ww wide
								// and 150 high, on the Border's origin, and the rotation then
								// turns it about that origin, so the label is centred on labelX,
								// labelY and lines up with the wedge's middle.
								transformGroup = new TransformGroup();
								var verticalRotation = new RotateTransform(rot);
								var verticalTranlation = new TranslateTransform(ww * -0.5, -75);
								transformGroup.Children.Add(verticalTranlation);
								transformGroup.Children.Add(verticalRotation);
								verticalContainerBorder.RenderTransform = transformGroup;

								items.Add(verticalContainer);
								canvas.Children.Add(verticalContainerBorder);
								Canvas.SetLeft(verticalContainerBorder, labelX);
								Canvas.SetTop(verticalContainerBorder, labelY);
								Panel.SetZIndex(verticalContainerBorder, 3);
							}
						}

						// Each wedge path is added after its marker and content, but those have
						// higher ZIndex values and so still draw above the fill.
						path.Fill = segment.GradientBrush;
						path.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(248, 224, 202));
						path.StrokeThickness = 5;
						path.Data = geometry;
						canvas.Children.Add(path);
					}
				}

			}
			// Decorative rings draw over the wedges at ZIndex 1; each inset ring's margin is half
			// its size reduction, so all stay concentric.
			var outerCircle = new Ellipse();
			outerCircle.Height = Width;
			outerCircle.Width = Height;
			outerCircle.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(248, 224, 202));
			outerCircle.StrokeThickness = 5;
			Panel.SetZIndex(outerCircle, 1);

			var outerCircle2 = new Ellipse();
			outerCircle2.Height = Width - 10;
			outerCircle2.Width = Height - 10;
			outerCircle2.Margin = new Thickness(5, 5, 5, 5);
			outerCircle2.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(95, 95, 95));
			outerCircle2.StrokeThickness = 3;
			Panel.SetZIndex(outerCircle2, 1);

			var thickCircle = new Ellipse();
			thickCircle.Height = Width - 14;
			thickCircle.Width = Height - 14;
			thickCircle.Margin = new Thickness(7, 7, 7, 7);
			thickCircle.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(125, 125, 125));
			thickCircle.StrokeThickness = 12;
			Panel.SetZIndex(thickCircle, 1);

			var innerCircle = new Ellipse();
			innerCircle.Height = Width - 34;
			innerCircle.Width = Height - 34;
			innerCircle.Margin = new Thickness(17, 17, 17, 17);
			innerCircle.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(95, 95, 95));
			innerCircle.StrokeThickness = 3;
			Panel.SetZIndex(innerCircle, 1);

			var innerCircle2 = new Ellipse();
			innerCircle2.Height = Width - 38;
			innerCircle2.Width = Height - 38;
			innerCircle2.Margin = new Thickness(19, 19, 19, 19);
			innerCircle2.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(248, 224, 202));
			innerCircle2.StrokeThickness = 5;
			Panel.SetZIndex(innerCircle2, 1);

			var gradient = new RadialGradientBrush();
			gradient.GradientOrigin = new Point(0.5, 0.5);
			gradient.Center = new Point(0.5, 0.5);
			var gradGold = new GradientStop();
			gradGold.Color = System.Windows.Media.Colors.Gold;
			gradGold.Offset = 0;
			gradient.GradientStops.Add(gradGold);
			var gradOrange = new GradientStop();
			gradOrange.Color = System.Windows.Media.Colors.Orange;
			gradOrange.Offset = 1;
			gradient.GradientStops.Add(gradOrange);

			var gradCircle = new Ellipse();
			gradCircle.Height = 120;
			gradCircle.Width = 120;
			gradCircle.Fill = gradient;
			gradCircle.StrokeThickness = 1;
			// 190 plus half of 120 puts the hub's centre at (250, 250), the wheel centre only when
			// the control is 500 square; the hub image below uses 197 plus half of 106 for the
			// same centre.
			Canvas.SetLeft(gradCircle, 10 + 180);
			Canvas.SetTop(gradCircle, 10 + 180);

			var gradCircleBorder = new Ellipse();
			gradCircleBorder.Height = 120;
			gradCircleBorder.Width = 120;
			gradCircleBorder.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(248, 224, 202));
			gradCircleBorder.Fill = System.Windows.Media.Brushes.Transparent;
			gradCircleBorder.StrokeThickness = 10;
			Canvas.SetLeft(gradCircleBorder, 10 + 180);
			Canvas.SetTop(gradCircleBorder, 10 + 180);
			Panel.SetZIndex(gradCircleBorder, 2);

			var img2 = new Image();
			// Falls back to an image bundled in the application's resources when WheelImage is
			// unset.
			img2.Source = WheelImage == null ? new BitmapImage(new Uri("pack://application:,,,/WheelOfFortune;component/resources/Beltedex.png")) : WheelImage;
			img2.Width = 106;
			img2.Height = 106;
			img2.Stretch = System.Windows.Media.Stretch.Uniform;
			Canvas.SetLeft(img2, 7 + 190);
			Canvas.SetTop(img2, 7 + 190);
			Panel.SetZIndex(img2, 3);
			 
			canvas.Children.Add(gradCircle);
			canvas.Children.Add(gradCircleBorder);


			canvas.Children.Add(outerCircle);
			canvas.Children.Add(outerCircle2);
			canvas.Children.Add(thickCircle);
			canvas.Children.Add(innerCircle);
			canvas.Children.Add(innerCircle2);
			canvas.Children.Add(img2);

			// The finished canvas is shown only through this brush and is never added to the
			// visual tree.
			var pie = new VisualBrush();
			pie.Visual = canvas;

			this.Background = pie;

		}

		private void ResetPie()
		{
			// Invoke runs the build synchronously on the control's UI thread, so the WPF objects
			// are always created on that thread.
			Dispatcher.Invoke(new Action(CreatePiePathAndGeometries));
		}

		void pieSegment_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ResetPie();
		}

		void values_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			ResetPie();
		}

		private double RadianToDegree(double angle)
		{
			return angle * (180.0 / Math.PI);
		}

		private double DegreeToRadian(double angle)
		{
			return Math.PI * angle / 180.0;
		}

		public BitmapImage WheelImage { get; set; }
	}
}
