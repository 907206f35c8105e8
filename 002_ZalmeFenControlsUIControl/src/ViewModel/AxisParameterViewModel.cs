/*
 * Edits one axis's name and motion parameters in place and keeps no values of its own. The name
 * property reads and writes the axis card parameter object passed to the constructor. The other
 * five properties read and write the move-parameter object looked up from it through
 * ModelTypeNames.GetCardSettingPO. Each setter writes straight through and then raises
 * PropertyChanged under the property's own name.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.ManagerService;

namespace ZalmeFen.Controls.UIControl.ViewModel
{
    public class AxisParameterViewModel : ZalmeFen.ManagerService.BaseViewModel
    {
        AxisCardParaPO _cardPo;
        ZalmeFen.Device.Drivers.AxisMoveParaPO _cardMove;
        /// <summary>
        /// The move-parameter object is resolved once here; the properties never look it up again.
        /// </summary>
        public AxisParameterViewModel(AxisCardParaPO cardPo)
        {
            _cardPo = cardPo;
            _cardMove = ModelTypeNames.GetCardSettingPO(cardPo);
        }

        public string AxisName
        {
            get { return _cardPo.CategoryName; }
            set
            {
                _cardPo.CategoryName = value;
                this.RaisePropertyChanged("AxisName");
            }
        }

        /// <summary>
        /// Acc, Dec, Jerk and Speed map to MovePara's Accelerate, Decelerate, Jerk and Velocity,
        /// while HomeSpeed sits on the settings object itself; no setter checks ranges.
        /// </summary>
        public double Acc
        {
            get { return _cardMove.MovePara.Accelerate; }
            set
            {
                _cardMove.MovePara.Accelerate = value;
                this.RaisePropertyChanged("Acc");
            }
        }

        public double Dec
        {
            get { return _cardMove.MovePara.Decelerate; }
            set
            {
                _cardMove.MovePara.Decelerate = value;
                this.RaisePropertyChanged("Dec");
            }
        }

        public double Jerk
        {
            get { return _cardMove.MovePara.Jerk; }
            set
            {
                _cardMove.MovePara.Jerk = value;
                this.RaisePropertyChanged("Jerk");
            }
        }

        public double Speed
        {
            get { return _cardMove.MovePara.Velocity; }
            set
            {
                _cardMove.MovePara.Velocity = value;
                this.RaisePropertyChanged("Speed");
            }
        }

        public double HomeSpeed
        {
            get { return _cardMove.HomeSpeed; }
            set
            {
                _cardMove.HomeSpeed = value;
                this.RaisePropertyChanged("HomeSpeed");
            }
        }
    }
}
