/*
 * Declares an empty class with no members, so its instances carry no data beyond their type.
 */
namespace ZalmeFen.AlarmManager
{
    public class ClearAlarmEvent { }  //清除报警标签
}
