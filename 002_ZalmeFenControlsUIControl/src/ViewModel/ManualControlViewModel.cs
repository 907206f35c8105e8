/*
 * Machine maintenance view model that builds three parts from one DormeVik list. From this list it
 * creates an initialization model, a velocity-axis model and one AxisParameterViewModel for each
 * axis parameter entry of every item. IsShowVelAxis is a bindable flag that starts false and is
 * only stored here.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using ZalmeFen.Device.Drivers;
using ZalmeFen.ManagerService;
using ZalmeFen.Device;
using Stylet;
using ZalmeFen.Controls.UIControl.ViewModel;
using System.Windows;

namespace ZalmeFen.Controls.UIControl.ViewModel
{
    /// <summary>
    /// 机台维护ViewModel MainViewModel下的一部分
    /// </summary>
    public class ManualControlViewModel : BaseViewModel
    {
        MotionInitViewModel _initModel;
        VelAxisViewModel _velModel;
        ObservableCollection<AxisParameterViewModel> _motionParams = new ObservableCollection<AxisParameterViewModel>();
        bool _isShowVelAxis = false;
        public ManualControlViewModel(List<DormeVik> dormeVikList)
        {
            // Both sub-models receive the same list instance as the parameter loop below.
            InitModel = new MotionInitViewModel(dormeVikList);
            VelModel = new VelAxisViewModel(dormeVikList);

            foreach (var item in dormeVikList)
            {
                var cardpo = item.PO;
                // Items without a PO add no parameter rows but are still passed to the init and
                // velocity models above.
                if (cardpo == null) continue;
                foreach (var pr in cardpo.ListAxisCardParaPO)
                {
                    // Rows follow item order, then entry order within each item; two items with 3
                    // and 2 entries give 5 rows.
                    MotionParams.Add(new AxisParameterViewModel(pr));
                }
            }
        }

        public MotionInitViewModel InitModel
        {
            get { return _initModel; }
            set
            {
                _initModel = value;
                RaisePropertyChanged("InitModel");
            }
        }
        public VelAxisViewModel VelModel
        {
            get { return _velModel; }
            set
            {
                _velModel = value;
                RaisePropertyChanged("VelModel");
            }
        }

        public ObservableCollection<AxisParameterViewModel> MotionParams
        {
            get { return _motionParams; }
            set
            {
                _motionParams = value;
                RaisePropertyChanged("MotionParams");
            }
        }

        public bool IsShowVelAxis
        {
            get { return _isShowVelAxis; }
            set
            {
                _isShowVelAxis = value;
                RaisePropertyChanged("IsShowVelAxis");
            }
        }
    }
}
