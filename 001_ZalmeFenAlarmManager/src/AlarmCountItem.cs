/*
 * Holds one row of alarm-count data (a sequence number, an alarm id, a message and how often it
 * occurred) as a Stylet PropertyChangedBase, so views bound to it refresh whenever one of its
 * properties changes.
 */
using Stylet;

public class AlarmCountItem : PropertyChangedBase
{
    /// <summary>
    /// Starts at 1 when the parameterless constructor is used.
    /// </summary>
    private int _num = 1;
    /// <summary>
    /// 序号
    /// </summary>
    public int Num
    {
        get { return _num; }
        set
        {
            // The equality check skips the notification when the same value is assigned again, so
            // reassigning identical data raises no PropertyChanged.
            if (_num != value)
            {
                _num = value;
                OnPropertyChanged(nameof(Num));
            }
        }
    }

    private long _alarmId = 0;
    /// <summary>
    /// 报警号
    /// </summary>
    public long AlarmId
    {
        get { return _alarmId; }
        set
        {
            if (_alarmId != value)
            {
                _alarmId = value;
                OnPropertyChanged(nameof(AlarmId));
            }
        }
    }

    private string _alarmMessage = "";
    /// <summary>
    /// 报警信息
    /// </summary>
    public string AlarmMessage
    {
        get { return _alarmMessage; }
        set
        {
            if (_alarmMessage != value)
            {
                _alarmMessage = value;
                OnPropertyChanged(nameof(AlarmMessage));
            }
        }
    }

    private int _count = 0;
    /// <summary>
    /// 报警数量
    /// </summary>
    public int Count
    {
        get { return _count; }
        set
        {
            if (_count != value)
            {
                _count = value;
                OnPropertyChanged(nameof(Count));
            }
        }
    }

    public AlarmCountItem()
    {

    }

    /// <summary>
    /// Writes the backing fields directly, so no PropertyChanged is raised while the row is built;
    /// the int alarmId widens into the long field.
    /// </summary>
    public AlarmCountItem(int num, int alarmId, string alarmMessage, int count)
    {
        this._num = num;
        this._alarmId = alarmId;
        this._alarmMessage = alarmMessage;
        this._count = count;
    }
}
