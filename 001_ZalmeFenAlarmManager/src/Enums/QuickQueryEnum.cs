/*
 * Lists the quick time-range choices for querying alarm records. Each member carries a Description
 * key of the kind DescriptionConverter passes to LangGet.GetMessage. 置空 is 0, and explicit
 * numbering starts at 前一分钟 = 1. The following members count up to 前一个月 = 10, and 全部 is fixed at
 * 100.
 */
using System.ComponentModel;

namespace ZalmeFen.AlarmManager.Enums
{
    /// <summary>
    /// 报警记录的查询类型
    /// </summary>
    public enum QuickQueryEnum
    {
        [Description("HistoryLoggerViewEmpty")]
        置空 = 0,

        [Description("HistoryLoggerViewPreOneMinute")]
        前一分钟 = 1,

        [Description("HistoryLoggerViewPreTenMinute")]
        前十分钟,

        [Description("HistoryLoggerViewPreThirtyMinute")]
        前三十分钟,

        [Description("HistoryLoggerViewPreOneHour")]
        前一小时,

        [Description("HistoryLoggerViewPreThreeHour")]
        前三小时,

        [Description("HistoryLoggerViewPreTwelveHour")]
        前十二小时,

        [Description("HistoryLoggerViewPreOneDay")]
        前一天,

        [Description("HistoryLoggerViewPreThreeDay")]
        前三天,

        [Description("HistoryLoggerViewPreTenDay")]
        前十天,

        [Description("HistoryLoggerViewPreOneMonth")]
        前一个月,

        [Description("HistoryLoggerViewAll")]
        全部 = 100,
    }
}
