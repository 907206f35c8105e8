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
    }
}
