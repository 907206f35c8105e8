/*
 * Holds the configured motion limits of one axis (velocity, acceleration, deceleration, jerk, snap
 * and position) so that a bound UI can edit them. Each quantity is a min/max pair whose setters
 * keep min ≤ max by dragging the other bound along, then raise change notifications for both
 * bounds. The relative ranges are derived from the span max − min: for velocity, acceleration,
 * deceleration and jerk they are computed on each read, while for position they are stored and
 * rewritten by the position setters. Segment parameters are kept in an observable list that starts
 * empty, so callers can add items without creating it first.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ZalmeFen.Device.Model
{
    public class AxisMoveParamItem : INotifyPropertyChanged
    {
        public int CardNum
        {
            get { return cardNum; }
            // Card and axis numbers are plain fields with no change notification, so a bound view
            // does not refresh when they are set in code.
            set { cardNum = value; }
        }

        private int cardNum;


        public string AxisName
        {
            get => _axisName;
            set
            {
                _axisName = value;
                OnPropertyChanged("AxisName");
            }
        }
        private string _axisName;


        public int AxisNum
        {
            get { return axisNum; }
            set { axisNum = value; }
        }

        private int axisNum;


        public double MinVelocity
        {
            get { return minVelocity; }
            set
            {
                minVelocity = value;
                // Raising the minimum above the current maximum lifts the maximum to match: with
                // max 100, setting MinVelocity = 150 leaves both at 150. Both names are raised
                // because either value may have changed.
                maxVelocity = minVelocity > maxVelocity ? minVelocity : MaxVelocity;
                OnPropertyChanged("MinVelocity");
                OnPropertyChanged("MaxVelocity");
            }
        }

        private double minVelocity;


        public double MaxVelocity
        {
            get { return maxVelocity; }
            set
            {
                maxVelocity = value;
                // Lowering the maximum below the current minimum pulls the minimum down to it:
                // with min 80, setting MaxVelocity = 50 leaves both at 50.
                minVelocity = minVelocity < maxVelocity ? minVelocity : MaxVelocity;
                OnPropertyChanged("MinVelocity");
                OnPropertyChanged("MaxVelocity");
            }
        }

        private double maxVelocity;

        /// <summary>
        /// Relative bounds are symmetric around zero and span the full range: with min 10 and max
        /// 50 they are −40 and +40. Math.Abs keeps them correctly signed even if the pair were ever
        /// out of order.
        /// </summary>
        public double MinRelVelocity => -Math.Abs(maxVelocity - minVelocity);
        public double MaxRelVelocity => Math.Abs(maxVelocity - minVelocity);

        public double MinAccelerate
        {
            get { return minAccelerate; }
            set
            {
                minAccelerate = value;
                // Same clamping rule as velocity: the maximum is raised when the new minimum
                // exceeds it.
                maxAccelerate = minAccelerate > maxAccelerate ? minAccelerate : maxAccelerate;
                OnPropertyChanged("MinAccelerate");
                OnPropertyChanged("MaxAccelerate");
            }
        }

        private double minAccelerate;


        public double MaxAccelerate
        {
            get { return maxAccelerate; }
            set
            {
                maxAccelerate = value;
                // Same clamping rule as velocity: the minimum is lowered when the new maximum
                // falls below it.
                minAccelerate = minAccelerate < maxAccelerate ? minAccelerate : maxAccelerate;
                OnPropertyChanged("MinAccelerate");
                OnPropertyChanged("MaxAccelerate");
            }
        }

        public double MinRelAccelerate => -Math.Abs(maxAccelerate - minAccelerate);
        public double MaxRelAccelerate => Math.Abs(maxAccelerate - minAccelerate);

        private double maxAccelerate;

        public double MinDecelerate
        {
            get { return minDecelerate; }
            set
            {
                minDecelerate = value;
                // Same clamping rule as velocity: the maximum is raised when the new minimum
                // exceeds it.
                maxDecelerate = minDecelerate > maxDecelerate ? minDecelerate : maxDecelerate;
                OnPropertyChanged("MinDecelerate");
                OnPropertyChanged("MaxDecelerate");
            }
        }

        private double minDecelerate;


        public double MaxDecelerate
        {
            get { return maxDecelerate; }
            set
            {
                maxDecelerate = value;
                minDecelerate = minDecelerate < maxDecelerate ? minDecelerate : maxDecelerate;
                OnPropertyChanged("MinDecelerate");
                OnPropertyChanged("MaxDecelerate");
            }
        }

        private double maxDecelerate;

        public double MinRelDecelerate => -Math.Abs(maxDecelerate - minDecelerate);
        public double MaxRelDecelerate => Math.Abs(maxDecelerate - minDecelerate);

        public double MinJerk
        {
            get { return minJerk; }
            set
            {
                minJerk = value;
                // Same clamping rule as velocity: the maximum is raised when the new minimum
                // exceeds it.
                maxJerk = minJerk > maxJerk ? minJerk : maxJerk;
                OnPropertyChanged("MinJerk");
                OnPropertyChanged("MaxJerk");
            }
        }

        /// <summary>
        /// 轴jerk 最小值
        /// </summary>
        private double minJerk;


        public double MaxJerk
        {
            get { return maxJerk; }
            set
            {
                maxJerk = value;
                minJerk = minJerk < maxJerk ? minJerk : maxJerk;
                OnPropertyChanged("MinJerk");
                OnPropertyChanged("MaxJerk");
            }
        }
        public double MinRelJerk => -Math.Abs(maxJerk - minJerk);
        public double MaxRelJerk => Math.Abs(maxJerk - minJerk);

        private double maxJerk;

        public double MinSnap
        {
            get { return minSnap; }
            set
            {
                minSnap = value;
                // Snap has no relative-range properties, unlike the other quantities.
                maxSnap = minSnap > maxSnap ? minSnap : maxSnap;
                OnPropertyChanged("MinSnap");
                OnPropertyChanged("MaxSnap");
            }
        }

        private double minSnap;

        public double MaxSnap
        {
            get { return maxSnap; }
            set
            {
                maxSnap = value;
                minSnap = minSnap < maxSnap ? minSnap : maxSnap;
                OnPropertyChanged("MinSnap");
                OnPropertyChanged("MaxSnap");
            }
        }

        private double maxSnap;


        public double MinPosition
        {
            get { return minPosition; }
            set
            {
                minPosition = value;
                // After clamping, the relative position range is rewritten through its own
                // setters, which raise MinRelPosition and MaxRelPosition notifications. With min
                // −20 and max 30, the relative range becomes −50 to +50.
                maxPosition = minPosition > maxPosition ? minPosition : maxPosition;
                OnPropertyChanged("MinPosition");
                OnPropertyChanged("MaxPosition");
                MinRelPosition = -Math.Abs(maxPosition - minPosition);
                MaxRelPosition = Math.Abs(maxPosition - minPosition);
            }
        }

        private double minPosition;


        public double MaxPosition
        {
            get { return maxPosition; }
            set
            {
                maxPosition = value;
                // Mirrors MinPosition: the minimum is clamped down to the new maximum, and then
                // both relative bounds are recomputed from the span.
                minPosition = minPosition < maxPosition ? minPosition : maxPosition;
                OnPropertyChanged("MinPosition");
                OnPropertyChanged("MaxPosition");
                MinRelPosition = -Math.Abs(maxPosition - minPosition);
                MaxRelPosition = Math.Abs(maxPosition - minPosition);
            }
        }

        private double maxPosition;


        /// <summary>
        /// Because the relative position range has public setters, callers can overwrite it
        /// directly; the next change to MinPosition or MaxPosition recomputes it from the span
        /// again.
        /// </summary>
        public double MinRelPosition
        {
            get { return minRelPosition; }
            set
            {
                minRelPosition = value;
                OnPropertyChanged("MinRelPosition");
            }
        }

        private double minRelPosition;


        public double MaxRelPosition
        {
            get { return maxRelPosition; }
            set
            {
                maxRelPosition = value;
                OnPropertyChanged("MaxRelPosition");
            }
        }

        private double maxRelPosition;

        public ObservableCollection<SegmentMoveParamItem> SegmentMoveParamList
        {
            get { return segmentMoveParamList; }
            set
            {
                segmentMoveParamList = value;
                OnPropertyChanged("SegmentMoveParamList");
            }
        }

        /// <summary>
        /// Initialized here so the list is never null unless a caller explicitly assigns null.
        /// </summary>
        private ObservableCollection<SegmentMoveParamItem> segmentMoveParamList = new ObservableCollection<SegmentMoveParamItem>();

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
    }
}
