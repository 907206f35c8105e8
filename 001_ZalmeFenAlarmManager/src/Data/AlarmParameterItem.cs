/*
 * Holds bindable row models for the MTBA statistics views. AlarmParameterItem describes one alarm.
 * MTBAParameterItem summarises one recipe's run time, alarm count and MTBA value, and carries its
 * alarm rows and raw process records. Both derive from Stylet's PropertyChangedBase, and their
 * scalar setters raise PropertyChanged only when the new value differs, while the two list setters
 * always notify. DataBaseManager.CountRecipeMTBAData fills MTBAParameterItem, and
 * CountRecipeAlarmData fills AlarmParameterItem.
 */
using System.Collections.Generic;

using Stylet;

namespace ZalmeFen.AlarmManager.Data
{
    public class AlarmParameterItem : PropertyChangedBase
    {

        /// <summary>
        /// Defaults to 1. CountRecipeAlarmData overwrites it with the row's 1-based position in the
        /// query result.
        /// </summary>
        private int _num = 1;
        public int Num
        {
            get { return _num; }
            set
            {
                if (_num != value)
                {
                    _num = value;
                    OnPropertyChanged(nameof(Num));
                }
            }
        }

        private int _alarmId = 0;
        public int AlarmId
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
        
        /// <summary>
        /// Starts as an empty string rather than null, so a row built with the parameterless
        /// constructor shows no text until a message is assigned.
        /// </summary>
        private string _alarmMessage = "";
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

        /// <summary>
        /// Unlike AlarmMessage, this field starts as null, and the four-argument constructor does
        /// not set it. CountRecipeAlarmData copies it from the database row's MTType.
        /// </summary>
        private string _mtType;
        public string MTType
        {
            get { return _mtType; }
            set
            {
                if (_mtType != value)
                {
                    _mtType = value;
                    OnPropertyChanged(nameof(MTType));
                }
            }
        }



        public AlarmParameterItem()
        {
        }

        /// <summary>
        /// Writes the backing fields directly, so no PropertyChanged events fire during
        /// construction.
        /// </summary>
        public AlarmParameterItem(int num,int alarmId, string alarmMessage, int count)
        {
            _num = num;
            _alarmId = alarmId;
            _alarmMessage = alarmMessage;
            _count = count;
        }
    }

    /// <summary>
    /// One summary row per recipe. MTBAParameter uses this type for both its MTBA and its MTBF
    /// lists.
    /// </summary>
    public class MTBAParameterItem : PropertyChangedBase
    {
        private int _num = 1;
        public int Num
        {
            get { return _num; }
            set
            {
                if (_num != value)
                {
                    _num = value;
                    OnPropertyChanged(nameof(Num));
                }
            }
        }

        private string _recipeName = "";
        public string RecipeName
        {
            get { return _recipeName; }
            set
            {
                if (_recipeName != value) 
                {
                    _recipeName = value;
                    OnPropertyChanged(nameof(RecipeName));
                }
            }
        }

        /// <summary>
        /// Holds preformatted text, not a TimeSpan. CountRecipeMTBAData writes it as total hours,
        /// minutes and seconds.
        /// </summary>
        private string _runTime = "";
        public string RunTime
        {
            get { return _runTime; }
            set
            {
                if (_runTime != value) 
                {
                    _runTime = value;
                    OnPropertyChanged(nameof(RunTime));
                }
            }
        }

        private int _alarmCount = 0;
        public int AlarmCount
        {
            get { return _alarmCount; }
            set
            {
                if (_alarmCount != value)
                {
                    _alarmCount = value;
                    OnPropertyChanged(nameof(AlarmCount));
                }
            }
        }

        /// <summary>
        /// Run hours per alarm, rounded to four decimal places. It stays 0 when no alarms were
        /// counted.
        /// </summary>
        private double _mtbaValue = 0;
        public double MTBAValue
        {
            get { return _mtbaValue; }
            set
            {
                if (_mtbaValue != value)
                {
                    _mtbaValue = value;
                    OnPropertyChanged(nameof(MTBAValue));
                }
            }
        }


        /// <summary>
        /// Unlike the scalar properties, this setter raises PropertyChanged even when the same
        /// reference is assigned again.
        /// </summary>
        private Extends.ObservableCollectionExtension<AlarmParameterItem> _alarmParameterItemList = null;
        public Extends.ObservableCollectionExtension<AlarmParameterItem> AlarmParameterItemList
        {
            get { return _alarmParameterItemList; }
            set
            {
                _alarmParameterItemList = value;
                OnPropertyChanged(nameof(AlarmParameterItemList));
            }
        }


        /// <summary>
        /// Raw process records behind the summary. CountRecipeMTBAData stores here the list it read
        /// from the database.
        /// </summary>
        private List<DataBase.MTBAProcessItemBase> _processItemList = null;
        public List<DataBase.MTBAProcessItemBase> ProcessItemList 
        {
            get { return _processItemList; }
            set
            {
                _processItemList = value;
                OnPropertyChanged(nameof(ProcessItemList));
            }
        }




        public MTBAParameterItem()
        {
        }

        /// <summary>
        /// Does not set Num or ProcessItemList, so Num keeps its default of 1 and ProcessItemList
        /// stays null.
        /// </summary>
        public MTBAParameterItem(string recipeName, string runTime, int alarmCount, double mtbaValue, Extends.ObservableCollectionExtension<AlarmParameterItem> alarmParameterItemList)
        {
            _recipeName = recipeName;
            _runTime = runTime;
            _alarmCount = alarmCount;
            _mtbaValue = mtbaValue;
            _alarmParameterItemList = alarmParameterItemList;
        }
    }
}
