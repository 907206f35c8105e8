/*
 * Holds one chart series for MPolyline: a title, a brush, the values plotted left to right, and a
 * start index used when the series serves as the highlight. Each setter raises a change
 * notification, but adding to or dequeuing from Points raises none; only assigning a new queue
 * does.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Stylet;

namespace ZalmeFen.Controls.UIControl
{
    public class LineSeries : PropertyChangedBase
    {
        private string _title = "";
        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("Title"); }
        }

        private Brush _foreground = null;
        public Brush Foreground
        {
            get { return _foreground; }
            set { _foreground = value; OnPropertyChanged("Foreground"); }
        }

        private Queue<double> _points = new Queue<double>();
        public Queue<double> Points
        {
            get { return _points; }
            set { _points = value; OnPropertyChanged("Points"); }
        }

        private int _startIndex = 0;
        public int StartIndex
        {
            get { return _startIndex; }
            set { _startIndex = value; OnPropertyChanged("StartIndex"); }
        }
    }
}
