// Stand-in for the maker's control library: its input and display controls as plain WPF controls
// with the properties and events the screens use.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZallavoControl.Data;

namespace ZallavoControl.Data
{
    public class ValueChangedEventArgs<T> : RoutedEventArgs
    {
        public ValueChangedEventArgs(RoutedEvent routedEvent, T oldValue, T newValue) : base(routedEvent)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; }

        public T NewValue { get; }
    }
}

namespace ZallavoControl.Controls
{
    /// <summary>
    /// A text box for a number between Minimum and Maximum.
    /// </summary>
    public class NumberBox : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(double), typeof(NumberBox), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, Coerce));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(NumberBox), new PropertyMetadata(double.MinValue));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(NumberBox), new PropertyMetadata(double.MaxValue));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(ValueChanged), RoutingStrategy.Bubble, typeof(EventHandler<ValueChangedEventArgs<double>>), typeof(NumberBox));

        public NumberBox()
        {
            Text = "0";
            LostFocus += (s, e) => Value = double.TryParse(Text, out var v) ? v : Value;
        }

        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

        public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }

        public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }

        public event EventHandler<ValueChangedEventArgs<double>> ValueChanged
        {
            add => AddHandler(ValueChangedEvent, value);
            remove => RemoveHandler(ValueChangedEvent, value);
        }

        private static object Coerce(DependencyObject d, object value)
        {
            var box = (NumberBox)d;
            return Math.Max(box.Minimum, Math.Min(box.Maximum, (double)value));
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (NumberBox)d;
            box.Text = e.NewValue.ToString();
            box.RaiseEvent(new ValueChangedEventArgs<double>(ValueChangedEvent, (double)e.OldValue, (double)e.NewValue));
        }
    }

    /// <summary>
    /// A text box for a whole number between Minimum and Maximum.
    /// </summary>
    public class IntNumberBox : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(int), typeof(IntNumberBox), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((IntNumberBox)d).Text = e.NewValue.ToString(), Coerce));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(int), typeof(IntNumberBox), new PropertyMetadata(int.MinValue));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(int), typeof(IntNumberBox), new PropertyMetadata(int.MaxValue));

        public IntNumberBox()
        {
            Text = "0";
            LostFocus += (s, e) => Value = int.TryParse(Text, out var v) ? v : Value;
        }

        public int Value { get => (int)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

        public int Minimum { get => (int)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }

        public int Maximum { get => (int)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }

        private static object Coerce(DependencyObject d, object value)
        {
            var box = (IntNumberBox)d;
            return Math.Max(box.Minimum, Math.Min(box.Maximum, (int)value));
        }
    }

    /// <summary>
    /// A row of buttons (the radio buttons the screens add to Items).
    /// </summary>
    public class ButtonGroup : ItemsControl
    {
        public ButtonGroup()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));
        }
    }

    /// <summary>
    /// A list box with a header above its items.
    /// </summary>
    public class HeaderedListBox : ListBox
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(object), typeof(HeaderedListBox));

        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
    }

    /// <summary>
    /// A date picker whose text is shown in MyFormat.
    /// </summary>
    public class DatePickerExtend : DatePicker
    {
        public static readonly DependencyProperty DateTimeTextProperty = DependencyProperty.Register(
            nameof(DateTimeText), typeof(string), typeof(DatePickerExtend), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty MyFormatProperty = DependencyProperty.Register(nameof(MyFormat), typeof(string), typeof(DatePickerExtend), new PropertyMetadata("yyyy-MM-dd"));

        public DatePickerExtend()
        {
            SelectedDateChanged += (s, e) => DateTimeText = SelectedDate?.ToString(MyFormat) ?? "";
        }

        public string DateTimeText { get => (string)GetValue(DateTimeTextProperty); set => SetValue(DateTimeTextProperty, value); }

        public string MyFormat { get => (string)GetValue(MyFormatProperty); set => SetValue(MyFormatProperty, value); }
    }

    public enum StatusType
    {
        Normal,
        Error,
    }

    /// <summary>
    /// A round light: green for Normal, red for Error.
    /// </summary>
    public class StatusLight : Control
    {
        public static readonly DependencyProperty StatusProperty = DependencyProperty.Register(
            nameof(Status), typeof(StatusType), typeof(StatusLight), new PropertyMetadata(StatusType.Error, (d, e) => ((StatusLight)d).InvalidateVisual()));

        public StatusLight()
        {
            Width = Height = 16;
        }

        public StatusType Status { get => (StatusType)GetValue(StatusProperty); set => SetValue(StatusProperty, value); }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var radius = Math.Min(ActualWidth, ActualHeight) / 2;
            drawingContext.DrawEllipse(Status == StatusType.Normal ? Brushes.LimeGreen : Brushes.Red, null, new Point(ActualWidth / 2, ActualHeight / 2), radius, radius);
        }
    }

    /// <summary>
    /// The wafer-mode panel hosted beside a camera view: its switch-mode and auto-focus parts.
    /// </summary>
    public class WaferModeControl : FrameworkElement
    {
        public static readonly DependencyProperty IsSwitchModeShowProperty = DependencyProperty.Register(nameof(IsSwitchModeShow), typeof(Visibility), typeof(WaferModeControl), new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty IsAutoFocusShowProperty = DependencyProperty.Register(nameof(IsAutoFocusShow), typeof(Visibility), typeof(WaferModeControl), new PropertyMetadata(Visibility.Visible));

        public Visibility IsSwitchModeShow { get => (Visibility)GetValue(IsSwitchModeShowProperty); set => SetValue(IsSwitchModeShowProperty, value); }

        public Visibility IsAutoFocusShow { get => (Visibility)GetValue(IsAutoFocusShowProperty); set => SetValue(IsAutoFocusShowProperty, value); }
    }
}
