/*
 * Marks a recipe as either Blank or New.
 */
namespace ZalmeFen.Controls.UIControl.ViewModel
{
    public enum RecipeState
    {
        Blank,
        New
    }
}
