/*
 * Holds one legend item's name, image, visibility, points and background, and swaps the background
 * to a highlight brush and back. Only background changes made through Highlight and Normal raise
 * PropertyChanged, so bound views see those but not direct property sets.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace WheelOfFortune
{
	public class LegendEntry : System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Background saved by Highlight; null means nothing to restore, so Normal then leaves
		/// Background unchanged.
		/// </summary>
		private Brush _oldBrush;

		#region Public properties.
		public String Name { get; set; }
		public ImageSource ImageSource { get; set; }
		public Visibility IsVisible { get; set; }
		public Brush Background { get; set; }
		public Brush HighlightBackground { get; set; }
		public bool HasPoints { get; set; }
		public int Points { get; set; }
		#endregion

		#region Constructor and method(s).
		public LegendEntry()
		{
			this.Name = String.Empty;
			this.ImageSource = null;

			this.IsVisible = Visibility.Collapsed;

			this.Background = new SolidColorBrush(Color.FromArgb(100, 0, 0, 0));
			this.HighlightBackground = new SolidColorBrush(Color.FromArgb(100, 255, 255, 255));
		}
		#endregion

		#region Public methods.
		public void Highlight()
		{
			// A second Highlight before Normal saves the highlight brush itself, so Normal would
			// restore that instead of the earlier background.
			_oldBrush = this.Background;
			SetBackground(HighlightBackground);
		}

		/// <summary>
		/// Changes the background brush to 'newBrush'.
		/// </summary>
		/// <param name="newBrush">The new background</param>
		private void SetBackground(Brush newBrush)
		{
			this.Background = newBrush;
			
			// Check if anyone is binding to the 'Background' property, notify them of the change.
			if (this.PropertyChanged != null)
			{
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Background"));
			}
		}

		internal void Normal()
		{
			if (_oldBrush != null)
			{
				SetBackground(_oldBrush);
			}

			// Cleared so a repeated Normal call does nothing.
			_oldBrush = null;
		}
		#endregion

		#region Interface implementation.
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		#endregion

	}
}
