/*
 * Implements ISQOperation against the MTBAAlarm and MTBAProcess tables by building SQL text and
 * passing it to SqliteHelper. String values go through EscapeSqlValue, and timestamps are written
 * as yyyy-MM-dd HH:mm:ss.fff text, a fixed-width form whose text order matches time order. Reads
 * map DataTable rows to models with TabletoListHelper. Every method catches exceptions and logs
 * the message under AlarmMTBA; reads then return null, and inserts simply return. Results are
 * typed as object, so callers cast them back to a list or an int.
 */
using ZallaVoGeneralLog.Extension;

using ZalmeFen.AlarmManager.Interface;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ZalmeFen.AlarmManager.DataBase
{
    public class SQLOperation : ISQOperation
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Doubling a quote keeps it inside the quoted literal, so ab'c becomes ab''c. A null
            // input returns null, which concatenates into the SQL as an empty literal.
            return value?.Replace("'", "''");
        }

        #region 读取

        /// <summary>
        /// 获取某设备在开始时间和结束时间内的配方运行时长
        /// </summary>
        /// <returns></returns>
        public object GetCurrentRecipeMTBAProcessItems(string currentRecipeId,DateTime startTime, DateTime endTime)
        {
            try
            {
                List<MTBAProcessItemBase> mTBAProcessItemBaseList = new List<MTBAProcessItemBase>();

                // Both bounds use the same text format as the insert methods, so the stored values
                // and the bounds compare consistently.
                string start = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", startTime);
                string end = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", endTime);

                // Matches only runs that start at or after startTime and end at or before endTime.
                // A run that crosses either bound is left out.
                string sql = "Select * from MTBAProcess" +
                         " Where RecipeId = '" + EscapeSqlValue(currentRecipeId) + "'" +
                         " And StartTime >= '" + start + "'" +
                         " And EndTime <= '" + end + "'";

                DataTable dataTable = SqliteHelper.GetDataTable(sql);
                mTBAProcessItemBaseList = TabletoListHelper.TableToListModel<MTBAProcessItemBase>(dataTable).ToList();
                return mTBAProcessItemBaseList;
            }
            catch (Exception ex)
            {
                //记录日志
                LogManagerExtension.LogErrorWrite(ex.Message, "AlarmMTBA");
                // After an error the caller receives null, not an empty list.
                return null;
            }
        }

        /// <summary>
        /// 获取某设备在开始时间和结束时间内的报警数量
        /// </summary>
        /// <returns></returns>
        public object GetMTBAAlarmItemCount(string mtType,string recipeId, DateTime startTime, DateTime endTime)
        {
            try
            {
                List<MTBAAlarmItemBase> mTBAAlarmItemBaseList = new List<MTBAAlarmItemBase>();

                string start = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", startTime);
                string end = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", endTime);

                string sql = "Select * from MTBAAlarm" +
                         " Where MTType= '" + EscapeSqlValue(mtType) + "'" +
                         " And RecipeId ='" + EscapeSqlValue(recipeId) + "'" +
                         " And StartTime >= '" + start + "'" +
                         " And EndTime <= '" + end + "'";

                // Loads the matching rows and returns only how many there are, as a boxed int, or
                // null after an error.
                DataTable dataTable = SqliteHelper.GetDataTable(sql.ToString());
                mTBAAlarmItemBaseList = TabletoListHelper.TableToListModel<MTBAAlarmItemBase>(dataTable).ToList();
                return mTBAAlarmItemBaseList.Count;
            }
            catch (Exception ex)
            {
                //记录日志
                LogManagerExtension.LogErrorWrite(ex.Message, "AlarmMTBA");
                return null;
            }
        }

        /// <summary>
        /// 获取MTBA报警列表
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="mtType">设备类型(传Equipment)</param>
        /// <returns></returns>
        public object GetMTBAAlarmItems(string mtType, DateTime startTime, DateTime endTime)
        {
            try
            {
                List<MTBAAlarmItemBase> alarmItemList = new List<MTBAAlarmItemBase>();

                string start = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", startTime);
                string end = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", endTime);

                // Same filter as the four-argument overload but without the recipe condition, so
                // alarms from every recipe of this equipment type are returned.
                string sql = "Select * from MTBAAlarm" +
                             " Where MTType= '" + EscapeSqlValue(mtType) + "'" +
                             " And StartTime >= '" + start + "'" +
                             " And EndTime <= '" + end + "'";

                DataTable dataTable = SqliteHelper.GetDataTable(sql);
                alarmItemList = TabletoListHelper.TableToListModel<MTBAAlarmItemBase>(dataTable).ToList();
                return alarmItemList;
            }
            catch (Exception ex)
            {
                //记录日志
                LogManagerExtension.LogErrorWrite(ex.Message, "AlarmMTBA");
                return null;
            }
        }

        /// <summary>
        /// 获取MTBA报警列表
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="mtType">设备类型(传Equipment)</param>
        /// <param name="recipeId">配方名称</param>
        /// <returns></returns>
        public object GetMTBAAlarmItems(string mtType, string recipeId, DateTime startTime, DateTime endTime) 
        {
            try
            {
                List<MTBAAlarmItemBase> mTBAAlarmItemBaseList = new List<MTBAAlarmItemBase>();

                string start = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", startTime);
                string end = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", endTime);

                // Uses the same query as GetMTBAAlarmItemCount but returns the rows instead of
                // counting them.
                string sql = "Select * from MTBAAlarm" +
                             " Where MTType= '" + EscapeSqlValue(mtType) + "'" +
                             " And RecipeId = '" + EscapeSqlValue(recipeId) + "'" +
                             " And StartTime >= '" + start + "'" +
                             " And EndTime <= '" + end + "'";

                DataTable dataTable = SqliteHelper.GetDataTable(sql.ToString());
                mTBAAlarmItemBaseList = TabletoListHelper.TableToListModel<MTBAAlarmItemBase>(dataTable).ToList();
                return mTBAAlarmItemBaseList;
            }
            catch (Exception ex) 
            {
                //记录日志
                LogManagerExtension.LogErrorWrite(ex.Message, "AlarmMTBA");
                return null;
            }
        }
        #endregion
        #region 插入
        /// <summary>
        /// 插入一个报警数据
        /// </summary>
        /// <param name="item"></param>
        public void InsertMTBAAlarmItem(MTBAAlarmItemBase item)
        {
            try
            {
                MTBAAlarmItemBase context = item;
                string start = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", context.StartTime);
                string end = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", context.EndTime);
                // AlarmId is formatted into a quoted literal like the other values. AlarmMessage
                // is not part of the insert.
                string sql = string.Format("Insert Into MTBAAlarm(MTType,RecipeId,AlarmId,StartTime,EndTime)" +
                    " Values('{0}','{1}','{2}','{3}','{4}')",
                    EscapeSqlValue(context.MTType),
                    EscapeSqlValue(context.RecipeId),
                    context.AlarmId,
                    start,
                    end);
                // A failure is only logged, and the method returns normally either way.
                SqliteHelper.ExecuteNonQuery(sql.ToString());
            }
            catch (Exception ex) 
            {
                //记录日志
                LogManagerExtension.LogErrorWrite(ex.Message, "AlarmMTBA");
            }
        }

        /// <summary>
        /// 插入一个配方运行时长数据
        /// </summary>
        /// <param name="item"></param>
        public void InsertMTBAProcessItem(MTBAProcessItemBase item)
        {
            try
            {
                MTBAProcessItemBase context = item;
                string start = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", context.StartTime);
                string end = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", context.EndTime);
                // Only RecipeId and the two times are stored, with no equipment type. That is why
                // GetCurrentRecipeMTBAProcessItems filters by recipe alone.
                string sql = "Insert Into MTBAProcess(RecipeId,StartTime,EndTime)" +
                    " Values('" + EscapeSqlValue(context.RecipeId) + "','" + start + "','" + end + "')";
                SqliteHelper.ExecuteNonQuery(sql.ToString());
            }
            catch (Exception ex)
            {
                //记录日志
                LogManagerExtension.LogErrorWrite(ex.Message, "AlarmMTBA");
            }
        }
        #endregion
    }
}
