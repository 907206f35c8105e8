/*
 * Provides a WPF panel for driving one motion axis: servo on and off, three jog speed presets,
 * press-and-hold jogging in either direction, homing and stopping. Whenever Axis, ReLoad or
 * IsHomeEnabled changes, Init reads the mid jog preset from the axis card settings into the
 * velocity and accelerate fields and mirrors the axis servo flag into the servo toggle. The speed
 * handlers only overwrite those two fields; the jog press handlers copy them into the axis
 * parameters just before starting motion. Most handlers first turn away a NullAxis with an offline
 * message. A converter at the end turns an AxisType comparison into a bool for bindings.
 */
using ZallavoControl.Controls;
using ZallavoControl.Language;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Motion;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using MessageBox = ZallavoControl.Controls.MessageBox;

namespace ZalmeFen.Controls.UIControl.Axis
{
    public partial class SingleAxisController : UserControl
    {
        AxisState axisState = null;

        public static readonly DependencyProperty AxisTypeProperty =
                  DependencyProperty.Register("AxisType", typeof(AxisType),
                  typeof(SingleAxisController),
                  new PropertyMetadata(AxisType.X));

        /// <summary>
        /// Registered under the name "Axis", the name bindings must use; each new value runs Init
        /// so presets and servo state are read from the newly bound axis.
        /// </summary>
        public static readonly DependencyProperty XAxisProperty =
                  DependencyProperty.Register("Axis", typeof(IAxis),
                  typeof(SingleAxisController),
                  new PropertyMetadata(null, OnAxisChanged));


        /// <summary>
        /// WPF only invokes OnReload when the value actually changes, so flipping it either way
        /// reruns Init, while assigning the same value again does nothing.
        /// </summary>
        public static readonly DependencyProperty ReLoadProperty =
                  DependencyProperty.Register("ReLoad", typeof(bool),
                  typeof(SingleAxisController),
                  new PropertyMetadata(false, OnReload));

        /// <summary>
        /// Shares the OnReload callback, so toggling it also reruns Init; Home reads it to decide
        /// whether homing may run at all.
        /// </summary>
        public static readonly DependencyProperty IsHomeEnabledProperty =
                  DependencyProperty.Register("IsHomeEnabled", typeof(bool),
                  typeof(SingleAxisController),
                  new PropertyMetadata(true, OnReload));
        public SingleAxisController()
        {
            InitializeComponent();
            // Axis still holds its default null here, so this call returns at once; the real setup
            // happens in the property-changed callbacks once Axis is set.
            Init();
        }

        public AxisType AxisType
        {
            get { return (AxisType)GetValue(AxisTypeProperty); }
            set { SetValue(AxisTypeProperty, value); }
        }

        public IAxis Axis
        {
            get { return (IAxis)GetValue(XAxisProperty); }
            set { SetValue(XAxisProperty, value); }
        }

        private static void OnAxisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SingleAxisController)?.Init();
        }

        /// <summary>
        /// Returns without touching the fields or controls when no axis or no AxisPO is present,
        /// leaving the previous velocity and accelerate in place.
        /// </summary>
        private void Init()
        {
            if (this.Axis == null || this.Axis.AxisPO == null)
                return;

            velocity = (this.Axis.AxisPO as AxisCardParaPO).GetCardSettingPO().MidJogPara.Velocity;
            accelerate = (this.Axis.AxisPO as AxisCardParaPO).GetCardSettingPO().MidJogPara.Accelerate;

            // Keeps the toggle in step with the hardware servo flag at the moment the axis is
            // bound or reloaded.
            servoState.IsChecked = this.Axis.State.Servo;
            xMid.IsChecked = true;
        }

        public bool ReLoad
        {
            get { return (bool)GetValue(ReLoadProperty); }
            set { SetValue(ReLoadProperty, value); }
        }

        public bool IsHomeEnabled
        {
            get { return (bool)GetValue(IsHomeEnabledProperty); }
            set { SetValue(IsHomeEnabledProperty, value); }
        }

        private static void OnReload(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SingleAxisController)?.Init();
        }

        /// <summary>
        /// These defaults are what a jog uses until Init or a speed handler loads a preset from a
        /// bound axis.
        /// </summary>
        double velocity = 10;
        double accelerate = 100;
        /// <summary>
        /// The speed handlers send nothing to the axis; the chosen preset only reaches it on the
        /// next JogP or JogN press.
        /// </summary>
        private void LowSpeed(object sender, RoutedEventArgs e)
        {
            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("HardwareNotConnectedOffline"));
                return;
            }
            if (this.Axis == null || this.Axis.AxisPO == null)
                return;

            velocity = (this.Axis.AxisPO as AxisCardParaPO).GetCardSettingPO().LowJogPara.Velocity;
            accelerate = (this.Axis.AxisPO as AxisCardParaPO).GetCardSettingPO().LowJogPara.Accelerate;

        }
        private void MidSpeed(object sender, RoutedEventArgs e)
        {
            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("HardwareNotConnectedOffline"));
                return;
            }
            if (this.Axis == null || this.Axis.AxisPO == null)
                return;

            velocity = (this.Axis.AxisPO as AxisCardParaPO).GetCardSettingPO().MidJogPara.Velocity;
            accelerate = (this.Axis.AxisPO as AxisCardParaPO).GetCardSettingPO().MidJogPara.Accelerate;
        }
        private void HighSpeed(object sender, RoutedEventArgs e)
        {
            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("HardwareNotConnectedOffline"));
                return;
            }
            if (this.Axis == null || this.Axis.AxisPO == null)
                return;

            velocity = (this.Axis.AxisPO as AxisCardParaPO).GetCardSettingPO().HighJogPara.Velocity;
            accelerate = (this.Axis.AxisPO as AxisCardParaPO).GetCardSettingPO().HighJogPara.Accelerate;
        }
        /// <summary>
        /// Press half of a positive jog, paired with JogPOff on release. Refuses to move unless the
        /// servo is on. Example: after HighSpeed, the high preset velocity and acceleration are
        /// written into Axis.Param, then JogStart(Positive, true) starts motion.
        /// </summary>
        private void JogP(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("HardwareNotConnectedOffline"));
                return;
            }
            if (this.Axis == null)
                return;

            if (!Axis.State.Servo)
            {
                MessageBox.Show(LangGet.GetMessage("NotEnabled"));
                return;
            }

            this.Axis.Param.JogVelocity = velocity;
            this.Axis.Param.JogAccDec = accelerate;
            Axis.JogStart(Dir.Positive, true);
        }

        /// <summary>
        /// Release half of the positive jog; it has no servo check, so releasing the button still
        /// sends the stop even if the servo dropped mid-jog.
        /// </summary>
        private void JogPOff(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("HardwareNotConnectedOffline"));
                return;
            }
            if (this.Axis == null)
                return;

            Axis.JogStart(Dir.Positive, false);
        }

        /// <summary>
        /// Mirror of JogP for the negative direction, with the same servo requirement and the same
        /// copying of the stored preset into Axis.Param.
        /// </summary>
        private void JogN(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("HardwareNotConnectedOffline"));
                return;
            }
            if (this.Axis == null)
                return;

            if (!Axis.State.Servo)
            {
                MessageBox.Show(LangGet.GetMessage("NotEnabled"));
                return;
            }

            this.Axis.Param.JogVelocity = velocity;
            this.Axis.Param.JogAccDec = accelerate;
            Axis.JogStart(Dir.Negative, true);

        }

        /// <summary>
        /// Ends the negative jog on release, again without checking the servo state.
        /// </summary>
        private void JogNOff(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("HardwareNotConnectedOffline"));
                return;
            }
            if (this.Axis == null)
                return;

            Axis.JogStart(Dir.Negative, false);
        }

        /// <summary>
        /// Homing runs only when IsHomeEnabled is true, an axis is bound, its servo is on and the
        /// user confirms with OK. When the servo is off, nothing happens and no message is shown.
        /// </summary>
        private void Home(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("HardwareNotConnectedOffline"));
                return;
            }
            if (axisState == null)
            {
                axisState = new AxisState();
            }

            if (!IsHomeEnabled)
            {
                // Disabled homing only warns; the method then falls through and returns without
                // moving the axis.
                MessageBox.Show("", LangGet.GetMessage("AxisToZeroDisabled"), "", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else if (this.Axis != null && this.Axis.State.Servo)
            {
                MessageBoxResult result = MessageBox.Show(LangGet.GetMessage("TheZeroReturnOperationCannotBeUndone"), LangGet.GetMessage("AreYouSureYouWantToPerformTheZeroReturnOperation"), LangGet.GetMessage("UserManagerWarning"), MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                if (result != MessageBoxResult.OK)
                {
                    return;
                }
                if (this.Axis != null) Axis.Home();
            }
        }

        /// <summary>
        /// On a NullAxis the toggle is forced back to unchecked so it does not show a servo that
        /// was never powered.
        /// </summary>
        private void ServoOnAll(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("HardwareNotConnectedOffline"));
                servoState.IsChecked = false;
                return;
            }
            if (this.Axis != null) Axis.Servo(true);
        }

        /// <summary>
        /// Unlike the other handlers there is no NullAxis check, so Servo(false) goes to whatever
        /// axis is bound.
        /// </summary>
        private void ServoOffAll(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.Axis != null) Axis.Servo(false);
        }

        /// <summary>
        /// Stops the bound axis through StopMove, after the same offline check the other handlers
        /// use.
        /// </summary>
        private void StopAll(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("HardwareNotConnectedOffline"));
                return;
            }
            if (this.Axis != null) Axis.StopMove();
        }
    }


    /// <summary>
    /// One-way converter: returns true only when the bound value equals the AxisType passed as
    /// ConverterParameter, e.g. value X with parameter X gives true. A parameter that is not an
    /// AxisType, such as the plain string "X", fails the type test and yields false.
    /// </summary>
    public class AxisTypeToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
                              object parameter,
                              System.Globalization.CultureInfo culture)
        {
            if (parameter is AxisType)
            {
                var state = (AxisType)parameter;
                return value.Equals(state);
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType,
                                  object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            // Writing back is unsupported, so bindings using this converter must not be two-way.
            throw new NotSupportedException();
        }
    }
}
