// Stand-in for the maker's control library: language texts. Every "*.lang" file beside the program
// is a table of "key=text" lines (lines starting with '#' are comments); a text may hold {0}, {1}...
// for the arguments. An unknown key gives the key itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace ZallavoControl.Language
{
    public class LangGet
    {
        public static LangGet Instance { get; } = new LangGet();

        private static readonly Lazy<Dictionary<string, string>> texts = new Lazy<Dictionary<string, string>>(Load);

        private static Dictionary<string, string> Load()
        {
            var table = new Dictionary<string, string>();
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.lang"))
            {
                foreach (var line in File.ReadAllLines(file))
                {
                    int split = line.IndexOf('=');
                    if (line.StartsWith("#") || split <= 0) continue;
                    table[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim().Replace("\\n", "\n");
                }
            }
            return table;
        }

        public static string GetMessage(string key, params object[] args)
        {
            if (key == null || !texts.Value.TryGetValue(key, out var text)) return key;
            return args == null || args.Length == 0 ? text : string.Format(text, args);
        }
    }

    /// <summary>
    /// Attached maximum text length of a text box.
    /// </summary>
    public static class MaxLenth
    {
        public static readonly DependencyProperty MStrMaxLenthProperty = DependencyProperty.RegisterAttached(
            "MStrMaxLenth", typeof(int), typeof(MaxLenth), new PropertyMetadata(0, OnChanged));

        public static int GetMStrMaxLenth(DependencyObject obj) => (int)obj.GetValue(MStrMaxLenthProperty);

        public static void SetMStrMaxLenth(DependencyObject obj, int value) => obj.SetValue(MStrMaxLenthProperty, value);

        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is System.Windows.Controls.TextBox box) box.MaxLength = (int)e.NewValue;
        }
    }
}
