/*
 * Contract for reading the current recipe and an observable list of all recipes.
 */
using System.Collections.ObjectModel;

namespace ZalmeFen.AlarmManager.Interface
{
    public interface IRecipeListGet
    {
        string GetCurrentRecipe();
        ObservableCollection<string> GetAllRecipe();
        
    }
}
