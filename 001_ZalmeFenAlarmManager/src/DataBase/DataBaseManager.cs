/*
 * Computes per-recipe MTBA summaries and alarm lists from stored records through a single
 * SQLOperation held by each instance. Instance creates the shared object lazily under a
 * double-checked lock; the constructor is public, so separate instances can still be created.
 * CountRecipeMTBAData sums run time over the recipe's process records and counts the alarms inside
 * each record's window. CountRecipeAlarmData turns alarm rows into AlarmParameterItem rows, taking
 * each message from IAlarmManager.
 */
using ZalmeFen.AlarmManager.Data;
using ZalmeFen.AlarmManager.Interface;

using System;
using System.Collections.Generic;
using Stylet;

namespace ZalmeFen.AlarmManager.DataBase
{
    public class DataBaseManager
    {
        /// <summary>
        /// The field is volatile so that a thread reading it outside the lock sees a fully
        /// constructed object. The second null check inside the lock keeps two racing threads from
        /// both creating one.
        /// </summary>
        private static volatile DataBaseManager instance;
        private static readonly object obj = new object();
        public static DataBaseManager Instance
        {
            get 
            {
                if(instance == null) 
                {
                    lock (obj) 
                    {
                        if(instance == null) 
                        {
                            instance = new DataBaseManager();
                        }
                    }
                }
                return instance;
            }
        }


        private ISQOperation _sqOperation;
        public ISQOperation SQOperation
        {
            get => _sqOperation;
        }


        public DataBaseManager()
        {
            _sqOperation = new SQLOperation();
        }

        /// <summary>
        /// These four helpers return a new, empty object or list on every call.
        /// </summary>
        public MTBAProcessItemBase GetMTBAProcessItemInstance()
        {
            return new MTBAProcessItemBase();
        }

        public MTBAAlarmItemBase GetMTBAAlarmItemInstance()
        {
            return new MTBAAlarmItemBase();
        }

        public List<MTBAProcessItemBase> GetMTBAProcessItemListInstance()
        {
            return new List<MTBAProcessItemBase>();
        }

        public List<MTBAAlarmItemBase> GetMTBAAlarmItemListInstance()
        {
            return new List<MTBAAlarmItemBase>();
        }

     

        /// <summary>
        /// 次数统计
        /// </summary>
        /// <param name="num">序号</param>
        /// <param name="recipeId">配方id</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="mtType">设备类型</param>
        /// <returns></returns>
        public MTBAParameterItem CountRecipeMTBAData(int num, string recipeId, DateTime startTime, DateTime endTime,string mtType)
        {
            MTBAParameterItem item = new Data.MTBAParameterItem();
            // Returns only runs that lie fully inside startTime..endTime. Later lines rely on the
            // result being a List of MTBAProcessItemBase.
            List<MTBAProcessItemBase> currentRecipeInfos = _sqOperation.GetCurrentRecipeMTBAProcessItems(recipeId, startTime, endTime) as List<MTBAProcessItemBase>;
            int alarmCount = 0;
            double mtbaValue = 0;
            TimeSpan totalRunTime = new TimeSpan();
            for (int i = 0; i < currentRecipeInfos.Count; i++) 
            {
                totalRunTime += currentRecipeInfos[i].EndTime - currentRecipeInfos[i].StartTime;
                // Counts only alarms whose start and end both fall within this run's window, so
                // alarms raised between runs do not add to alarmCount.
                alarmCount += (int)_sqOperation.GetMTBAAlarmItemCount(mtType, recipeId, currentRecipeInfos[i].StartTime, currentRecipeInfos[i].EndTime);
            }
            // Example: 10 h 30 min of run time with 4 alarms gives 10.5 / 4 = 2.625. With no
            // alarms, this guard leaves mtbaValue at 0 instead of dividing by zero and getting an
            // infinite value.
            if (alarmCount > 0) 
            {
                mtbaValue = Math.Round(totalRunTime.TotalHours / alarmCount,4);
            }

            item.Num = num;
            item.RecipeName = recipeId;
            // The hour part uses (int)TotalHours, so it is not wrapped at one day. A total of 1
            // day 3 h 5 min 9 s prints as 27:05:09.
            item.RunTime = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)totalRunTime.TotalHours, totalRunTime.Minutes, totalRunTime.Seconds);
            item.AlarmCount = alarmCount;
            item.MTBAValue = mtbaValue;
            // Alarm rows are not built here; CountRecipeAlarmData produces them separately.
            item.AlarmParameterItemList = null;
            item.ProcessItemList = currentRecipeInfos;

            return item;
        }

        public Extends.ObservableCollectionExtension<AlarmParameterItem> CountRecipeAlarmData(string mtType, string recipeId, DateTime startTime, DateTime endTime)
        {
            // The alarm manager is resolved from Stylet's IoC on every call.
            IAlarmManager _alarmManager = IoC.Get<IAlarmManager>();

            Extends.ObservableCollectionExtension<AlarmParameterItem> alarmDataList = new Extends.ObservableCollectionExtension<Data.AlarmParameterItem>();
            // Uses the four-argument overload, which filters by equipment type, recipe and time
            // range. Rows are numbered from 1 in the order the query returns them.
            List<MTBAAlarmItemBase> dataBaseAlarmList = _sqOperation.GetMTBAAlarmItems(mtType, recipeId, startTime, endTime) as List<MTBAAlarmItemBase>;
            for (int i = 0; i < dataBaseAlarmList.Count; i++)
            {
                AlarmParameterItem item = new Data.AlarmParameterItem();
                item.Num = i + 1;
                item.AlarmId = dataBaseAlarmList[i].AlarmId;
                item.MTType = dataBaseAlarmList[i].MTType;
                // The message comes from the alarm manager's table entry for this id, not from
                // MTBAAlarmItemBase.AlarmMessage. InsertMTBAAlarmItem never stores that message.
                item.AlarmMessage = _alarmManager.ToAlarmTableItem(dataBaseAlarmList[i].AlarmId).AlarmMessage;
                alarmDataList.Add(item);
            }
            return alarmDataList;
        }
    }
}
