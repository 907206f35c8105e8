/*
 * Hosts a camera drawing surface in a WPF user control and exposes four bindable dependency
 * properties for line style, concurrent drawing, solid shapes and stroke thickness. When the
 * drawing control reports a selected item, the handler searches the caliper shapes held by the
 * data context for the one whose region Id equals the item's ID. It then copies that shape's
 * caliper and region into the caliper tool view model, so the tool parameters follow the
 * selection.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// Interaction logic for CameraViewWrapper.xaml
    /// </summary>
    public partial class CameraViewWrapper : UserControl
    {
        /// <summary>
        /// Registered without property metadata, so the value is the type default (false) until
        /// XAML or code sets it.
        /// </summary>
        public static readonly DependencyProperty IsShowSolidLineProperty
             = DependencyProperty.Register("IsShowSolidLine", typeof(bool), typeof(CameraViewWrapper));
        public bool IsShowSolidLine
        {
            get { return (bool)GetValue(IsShowSolidLineProperty); }
            set { SetValue(IsShowSolidLineProperty, value); }
        }

        public static readonly DependencyProperty DrawInConcurrencyProperty
            = DependencyProperty.Register("DrawInConcurrency", typeof(bool), typeof(CameraViewWrapper));
        public bool DrawInConcurrency
        {
            get { return (bool)GetValue(DrawInConcurrencyProperty); }
            set { SetValue(DrawInConcurrencyProperty, value); }
        }

        public static readonly DependencyProperty SolidShapeProperty
            = DependencyProperty.Register("SolidShape", typeof(bool), typeof(CameraViewWrapper));
        public bool SolidShape
        {
            get { return (bool)GetValue(SolidShapeProperty); }
            set { SetValue(SolidShapeProperty, value); }
        }

        /// <summary>
        /// Without metadata the default thickness is 0.0 until a binding or setter supplies one.
        /// </summary>
        public static readonly DependencyProperty ShapeThicknessProperty
            = DependencyProperty.Register("ShapeThickness", typeof(Double), typeof(CameraViewWrapper));
        public Double ShapeThickness
        {
            get { return (double)GetValue(ShapeThicknessProperty); }
            set { SetValue(ShapeThicknessProperty, value); }
        }



        public CameraViewWrapper()
        {
            this.InitializeComponent();
        }

        private void CameraControl_ReportItemSelected(object sender, ZalmeFen.Controls.ControlCanvas.DrawingControl.SelectedItemEventArgs e)
        {
            // With no data context there is nothing to update, so the selection is ignored.
            if (this.DataContext == null) return;

            var vm = this.DataContext as ZalmeFen.Controls.PatternTemplate.ViewModel.MatchTemplateService;
            var toolParam = vm.CameraModel.CaliperViewModel;
            if (sender is ZalmeFen.Controls.ControlCanvas.DrawingControl.IReportItemControl)
            {
                var item = sender as ZalmeFen.Controls.ControlCanvas.DrawingControl.IReportItemControl;
                // The ContainsKey guard keeps the indexer below from throwing when no caliper
                // shapes exist yet.
                if (vm.CameraModel.CameraShowViewModel.TypeShapes.ContainsKey(ZalmeFen.Controls.PatternTemplate.ViewModel.ToolType.Caliper))
                {
                    // Find returns the first shape whose region Id matches, or null when none
                    // does.
                    var caliper = vm.CameraModel.CameraShowViewModel.TypeShapes[ZalmeFen.Controls.PatternTemplate.ViewModel.ToolType.Caliper].Find(w => w.Region.Id == item.ID);
                    if (caliper != null)
                    {
                        // Caliper and region are assigned together and only on a match; otherwise
                        // the previous tool selection is left as it was.
                        toolParam.Caliper = caliper.Calper;
                        toolParam.Cp = caliper.Region;
                    }
                }
            }
        }
    }
}
