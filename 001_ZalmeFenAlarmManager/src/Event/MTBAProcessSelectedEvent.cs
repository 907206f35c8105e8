/*
 * Message that MTBAParameter publishes when a selected MTBA or MTBF row changes. It carries the
 * selected index, and its MTType holds the table tag "MTBA" or "MTBF".
 */
namespace ZalmeFen.AlarmManager.Event
{
    public class MTBAProcessSelectedEvent
    {
        private int _index;
        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        private string _mtType;
        public string MTType
        {
            get { return _mtType; }
            set { _mtType = value; }
        }

        public MTBAProcessSelectedEvent(int index, string mtTyp)
        {
            _index = index;
            _mtType = mtTyp;
        }
    }
}
