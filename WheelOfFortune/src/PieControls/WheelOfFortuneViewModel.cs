/*
 * Holds the collection of pie segments that make up the wheel, given at construction and
 * replaceable through Data.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Threading;

namespace WheelOfFortune.PieControls
{
    public class WheelOfFortuneViewModel
    {
        private int _rotationAngle;
        private int _sections;
        private ObservableCollection<PieSegment> _segments;

        /// <summary>
        /// Returns the very collection passed in, so the owner's later changes show up here.
        /// </summary>
        public ObservableCollection<PieSegment> Data
        {
            get { return _segments; }
            set { _segments = value; }
        }

        private TimeSpan _duration = new TimeSpan();

        public WheelOfFortuneViewModel(ObservableCollection<PieSegment> segments)
        {
            _segments = segments;
        }
    }
}
