/*
 * Draws a fixed-size board into a Canvas named cv from the control template: horizontal orange
 * strips over rows of light yellow cells, with an orange bar on the left. Five integer dependency
 * properties set the strip count, the margins and the strip thickness, and any change clears the
 * canvas and redraws everything. Until the template is applied, drawing goes into a detached
 * Canvas that is later replaced. Positions use integer division, so row spacing is truncated.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

// PanelBoard's default style is in this assembly's Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace ZalmeFen.Controls.UIControl
{
    public sealed class PanelBoard : Control
    {
        public static readonly DependencyProperty PeelCountProperty;

        public static readonly DependencyProperty TopMarginProperty;

        public static readonly DependencyProperty BottomMarginProperty;

        public static readonly DependencyProperty RightMarginProperty;

        public static readonly DependencyProperty PeelWidthProperty;

        static PanelBoard()
        {
            // PeelCount defaults to 5 and PeelWidth to 10. Because of the validate callbacks, an
            // invalid value makes SetValue throw.
            PeelCountProperty = DependencyProperty.Register("PeelCount", typeof(int), typeof(PanelBoard),
                new PropertyMetadata(5, OnBoardParamChanged), ValidatePeelCount);
            TopMarginProperty = DependencyProperty.Register("TopMargin", typeof(int), typeof(PanelBoard),
                new PropertyMetadata(0, OnBoardParamChanged), ValidateMargin);
            BottomMarginProperty = DependencyProperty.Register("BottomMargin", typeof(int), typeof(PanelBoard),
                new PropertyMetadata(0, OnBoardParamChanged), ValidateMargin);
            RightMarginProperty = DependencyProperty.Register("RightMargin", typeof(int), typeof(PanelBoard),
                new PropertyMetadata(0, OnBoardParamChanged), ValidateMargin);
            PeelWidthProperty = DependencyProperty.Register("PeelWidth", typeof(int), typeof(PanelBoard),
                new PropertyMetadata(10, OnBoardParamChanged), ValidateMargin);
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PanelBoard),
                new FrameworkPropertyMetadata(typeof(PanelBoard)));
        }

        /// <summary>
        /// Starts as a detached Canvas so that redraws triggered by property changes before
        /// OnApplyTemplate have a target; OnApplyTemplate swaps in the template's canvas.
        /// </summary>
        private Canvas panelBoard = new Canvas();

        public PanelBoard()
        {
            DefaultStyleKey = typeof(PanelBoard);
        }

        public override void OnApplyTemplate()
        {
            // If the template has no Canvas named cv, nothing is drawn on screen and the detached
            // canvas stays in use.
            var panel = GetTemplateChild("cv") as Canvas;
            if (panel != null)
            {
                panelBoard = panel;
                // Children added later are drawn over earlier ones in a Canvas, so here the strips
                // end up above the cells and the left bar.
                Left_Lb();
                Cv2();
                Cv1();
            }
        }

        public int PeelCount
        {
            get { return (int) GetValue(PeelCountProperty); }
            set { SetValue(PeelCountProperty, value); }
        }

        private static bool ValidatePeelCount(object value)
        {
            // Zero is rejected because both drawing methods divide by PeelCount.
            if (value is int && (int) value > 0)
            {
                return true;
            }
            else
                return false;
        }

        private static bool ValidateMargin(object value)
        {
            // PeelWidth also uses this check, so it must be non-negative too.
            if (value is int && (int) value >= 0)
            {
                return true;
            }
            else
                return false;
        }

        public int TopMargin
        {
            get { return (int) GetValue(TopMarginProperty); }
            set { SetValue(TopMarginProperty, value); }
        }

        public int BottomMargin
        {
            get { return (int) GetValue(BottomMarginProperty); }
            set { SetValue(BottomMarginProperty, value); }
        }

        public int RightMargin
        {
            get { return (int) GetValue(RightMarginProperty); }
            set { SetValue(RightMarginProperty, value); }
        }

        public int PeelWidth
        {
            get { return (int) GetValue(PeelWidthProperty); }
            set { SetValue(PeelWidthProperty, value); }
        }

        static void OnBoardParamChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PanelBoard art = d as PanelBoard;
            // This redraw order adds the left bar last, so it lies on top, whereas OnApplyTemplate
            // adds it first.
            art.panelBoard.Children.Clear();
            art.Cv2();
            art.Cv1();
            art.Left_Lb();
        }

        public void Cv1()
        {
            for (int i = 0; i < PeelCount; i++)
            {
                // Each strip spans from left 50 to 780 - RightMargin, which is 730 wide with the
                // defaults.
                Label lb = new Label()
                {
                    Background = new SolidColorBrush(Colors.Orange),
                    Width = 730 - RightMargin,
                    Height = PeelWidth
                };
                // Strip i sits at the bottom of row i. With the defaults the row height is 440 / 5
                // = 88, so the tops are 88, 176 and so on up to 440. A PeelWidth below 10 shifts
                // the strips down by 10 - PeelWidth, e.g. a width of 6 adds 4.
                lb.SetValue(Canvas.TopProperty, (double) (((440 - BottomMargin - TopMargin) / PeelCount) * (i + 1)) + TopMargin + ((10 - PeelWidth)));
                lb.SetValue(Canvas.LeftProperty, (double) (50.0));
                panelBoard.Children.Add(lb);
            }
        }

        private void Cv2()
        {
            for (int i = 0; i < PeelCount; i++)
            {
                for (int j = 0; j < 30; j++)
                {
                    // Each cell is 450 / PeelCount + 10 - PeelWidth tall, which is 90 with the
                    // defaults, so it runs under the strip that starts at 88.
                    Label lb1 = new Label()
                    {
                        Background = new SolidColorBrush(Colors.LightYellow),
                        Height = 450 / PeelCount - 20 + 30- PeelWidth,
                        Width = 20
                    };
                    // Row i starts at (440 - BottomMargin - TopMargin) / PeelCount * i +
                    // TopMargin, which gives 0, 88 and so on up to 352 with the defaults.
                    lb1.SetValue(Canvas.TopProperty,(double)(((440 - BottomMargin - TopMargin) / PeelCount) * i)+TopMargin);
                    // Thirty columns 20 wide repeat every 25 units from left 50, so the last one
                    // starts at 775.
                    lb1.SetValue(Canvas.LeftProperty, (double) (50 + 25 * j));
                    panelBoard.Children.Add(lb1);
                }
            }
        }

        private void Left_Lb()
        {
            // The 50 by 450 bar fills the space to the left of the strips and cells, which begin
            // at 50.
            Label lb1 = new Label()
            {
                Background = new SolidColorBrush(Colors.Orange),
                HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                Width = 50,
                Height = 450,
                Effect = new DropShadowEffect
                {
                    Color = Colors.LightGray,
                    Direction = 0,
                    ShadowDepth = 5,
                    Opacity = 1
                }
            };
            lb1.SetValue(Canvas.LeftProperty, (double) 0);
            panelBoard.Children.Add(lb1);
        }
    }
}
