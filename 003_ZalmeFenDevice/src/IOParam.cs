using System.ComponentModel;

namespace ZalmeFen.Device
{
    /// <summary>
    /// One IO signal of an IO device: its name, number and groups, and whether it can be read or set.
    /// </summary>
    public abstract class IOParam : INotifyPropertyChanged
    {
        public string IOName { get; set; }

        public int ID { get; set; }

        public string GroupName { get; set; }

        public string InnerGroup { get; set; }

        public int InnerIndex { get; set; }

        public bool CanGetValue { get; set; }

        public bool CanSetValue { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
    }

    /// <summary>
    /// IO signal with a value of type T; a new value raises PropertyChanged("Param").
    /// </summary>
    public class IOParam<T> : IOParam
    {
        private T param;

        public T Param
        {
            get { return param; }
            set
            {
                param = value;
                RaisePropertyChanged("Param");
            }
        }
    }
}
