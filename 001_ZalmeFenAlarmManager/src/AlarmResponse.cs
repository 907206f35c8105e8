namespace ZalmeFen.AlarmManager
{
    /// <summary>
    /// 委托执行结果
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class AlarmResponse<T> : IAlarmResponse<T>
    {
        /// <summary>
        /// The interface Code setter writes into Response, so both names refer to one stored value.
        /// </summary>
        public T Response { get; set; }

        T IAlarmResponse<T>.Code
        {
            set
            {
                this.Response = value;
            }
        }

        public string SolvedByOthersSolution { get; set; }

        public event System.Action SolvedByOthers;

        /// <summary>
        /// The response itself is the data sent on when the alarm is resolved.
        /// </summary>
        public object DataVector => Response;

        /// <summary>
        /// Tells those waiting that the alarm was resolved elsewhere.
        /// </summary>
        public void SendDataVector()
        {
            SolvedByOthers?.Invoke();
        }
    }
}
