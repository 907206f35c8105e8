/*
 * Storage contract for MTBA data, implemented by SQLOperation: two inserts and four reads. The
 * reads return object, so callers such as DataBaseManager cast the results to a List or an int.
 * SQLOperation returns null from a read when it fails.
 */
using ZalmeFen.AlarmManager.DataBase;

using System;

namespace ZalmeFen.AlarmManager.Interface
{
	public interface ISQOperation
    {
        void InsertMTBAAlarmItem(MTBAAlarmItemBase item);

        void InsertMTBAProcessItem(MTBAProcessItemBase item);

        object GetMTBAAlarmItems(string mtType, DateTime startTime, DateTime endTime);

        object GetMTBAAlarmItems(string mtType, string recipeId, DateTime startTime, DateTime endTime);

        object GetMTBAAlarmItemCount(string mtType, string recipeId, DateTime startTime, DateTime endTime);

        object GetCurrentRecipeMTBAProcessItems(string currentRecipeId, DateTime startTime, DateTime endTime);
    }
}
