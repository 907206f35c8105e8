/*
 * Defines how recipes are described and stored. RecipeItem describes one recipe. Recipes is a
 * ParameterBase stored as Recipes.xml in the recipe root, rather than in the Parameter folder.
 * FileHelper merges one folder into another. The Recipe namespace declares the contracts for
 * recipe parameter sets, for device-side reactions to recipe operations, and for permission checks
 * on those operations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZalmeFen.Device;

namespace ZalmeFen.ManagerService
{
    /// <summary>
    /// 配方：名称（PPID）、所在文件夹（相对配方根目录）、备注和创建时间
    /// </summary>
    public class RecipeItem
    {
        public string PPID { get; set; }

        public string ParentPath { get; set; } = "";

        public string Comment { get; set; }

        /// <summary>
        /// yyyy-MM-dd HH:mm:ss
        /// </summary>
        public string CreateTime { get; set; }

        /// <summary>
        /// 配方已保存到配方目录
        /// </summary>
        public bool IsHaveCreate { get; set; }
    }

    /// <summary>
    /// 配方列表和当前使用的配方
    /// </summary>
    public class Recipes : ParameterBase
    {
        /// <summary>
        /// The override redirects the file from the default Parameter\Recipes.xml to the recipe
        /// root folder.
        /// </summary>
        public override string FilePath => Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, "Recipes.xml");

        public string CurrentRecipeName { get; set; }

        public List<RecipeItem> Items { get; set; } = new List<RecipeItem>();
    }

    public static class GlobalPathHelper
    {
        /// <summary>
        /// 配方根目录：每个配方一个文件夹
        /// </summary>
        public static string G_RecipeConfigurePath => Path.Combine(PathHelper.G_ConfigurePath, "Recipe");
    }

    public static class FileHelper
    {
        /// <summary>
        /// 把源文件夹的文件和子文件夹移入目标文件夹（同名文件被替换），再删除源文件夹
        /// </summary>
        public static void MoveFolder(string sourcePath, string destPath)
        {
            // CreateDirectory also succeeds when the target already exists, which allows merging
            // into an existing folder.
            Directory.CreateDirectory(destPath);
            foreach (var file in Directory.GetFiles(sourcePath))
            {
                File.Move(file, Path.Combine(destPath, Path.GetFileName(file)), true);
            }
            foreach (var folder in Directory.GetDirectories(sourcePath))
            {
                // Recursion merges each subfolder into the target subfolder of the same name.
                MoveFolder(folder, Path.Combine(destPath, Path.GetFileName(folder)));
            }
            // The delete is non-recursive. It succeeds only because the earlier steps have emptied
            // the folder, and it throws if anything is left.
            Directory.Delete(sourcePath, false);
        }
    }
}

namespace ZalmeFen.ManagerService.Recipe
{
    public interface IRecipeService
    {
    }

    /// <summary>
    /// 配方中的一组参数：读写当前配方文件夹（Dir）中的参数
    /// </summary>
    public interface IRecipeParameter
    {
        /// <summary>
        /// Dir is the current recipe folder that Read and Write use.
        /// </summary>
        string Dir { get; set; }

        /// <summary>
        /// 参数本身（由它复制出应用给设备的参数）
        /// </summary>
        IRecipeParameter Parameter { get; }

        void Read();

        void Write();

        /// <summary>
        /// 为新配方准备参数
        /// </summary>
        void New(RecipeItem item);

        IRecipeParameter Clone();
    }

    /// <summary>
    /// 配方界面的一个页签
    /// </summary>
    public class RecipeItemViewModel
    {
        public IRecipeParameter TabModel { get; set; }
    }

    /// <summary>
    /// 设备端对配方操作的响应
    /// </summary>
    public interface IRecipeComponent
    {
        void New(string name, string comment);

        void New(RecipeItem item);

        void Save(string ppid);

        void AfterSaveRecipeXml(string ppid);

        void Delete(string ppid);

        void Open(string ppid, bool isCurrent);

        void Copy(RecipeItem item, string destPath, string sourcePath);

        bool Apply(string ppid);
    }

    /// <summary>
    /// 配方操作的准许和可见性
    /// </summary>
    public interface IRecipeComponentExtension
    {
        event Action<bool> CancelCurrentRecipeApply;

        bool New(string ppid, string parentPath);

        bool Delete(string name, string parentPath);

        bool NewFoler(string path);

        bool DeleteFloder(string path);

        bool GetRecipeVisibility(List<string> parentNodes, RecipeItem item);
    }
}
