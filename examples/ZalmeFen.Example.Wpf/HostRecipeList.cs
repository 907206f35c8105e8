using System.Collections.ObjectModel;
using System.Linq;
using Stylet;
using ZallavoFramework.Core.Interfaces;
using ZalmeFen.AlarmManager.Interface;
using ZalmeFen.ManagerService;

namespace ZalmeFen.Example.Wpf
{
    /// <summary>
    /// The host's recipes for the alarm module's MTBA screen: the recipe list the parameter manager
    /// keeps (and the recipe screen edits). The module binds it as its IRecipeListGet.
    /// </summary>
    public class HostRecipeList : IRecipeListGet
    {
        private static Recipes Recipes => ((IParamList)IoC.Get<IParameterManager>()).GetParameter<Recipes>();

        public string GetCurrentRecipe() => Recipes.CurrentRecipeName;

        public ObservableCollection<string> GetAllRecipe() => new ObservableCollection<string>(Recipes.Items.Select(item => item.PPID));
    }
}
