/*
 * Plain record for one recipe run: the recipe id with its start and end time, as kept in
 * MTBAProcess.
 */
using System;

namespace ZalmeFen.AlarmManager.DataBase
{
    public class MTBAProcessItemBase
    {
        public string RecipeId { get; set; } = "";

        public DateTime StartTime { get; set; } 

        public DateTime EndTime { get; set; }
    }
}
