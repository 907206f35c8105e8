/*
 * Dialog that collects a recipe ID, which the caller may prefill with UpdatePPID. The confirm
 * button checks the trimmed text step by step, shows a message and keeps the window open at the
 * first failed check, and on success stores the text in ItemName and sets DialogResult to true.
 */
using System.Linq;
using System.Windows;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// 重命名窗口
    /// </summary>
    public partial class RenameWindow : Window
    {
        /// <summary>
        /// 构造函数 初始化组件
        /// </summary>
        public RenameWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 传出结果选项
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 确认重命名按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(this.txtRecipeName.Text))
            {
                ZallavoControl.Controls.MessageBox.Show(this, "配方ID为必填项，不能为空。");
                return;
            }
            // Whitespace-only input passes the first check and becomes empty after Trim, which the
            // next check catches.
            var recipeName = this.txtRecipeName.Text.Trim();
            if (recipeName.Length == 0)
            {
                ZallavoControl.Controls.MessageBox.Show(this, "配方ID为必填项，不能为空。");
                return;
            }
            // The limit applies to the trimmed text, so "  abc  " counts as 3 characters.
            if (recipeName.Length > 50)
            {
                ZallavoControl.Controls.MessageBox.Show(this, "配方ID长度超过50个字符。");
                return;
            }
            // Despite its name, IsValidFilename returns true when a bad character is present, so
            // true means reject.
            if (this.IsValidFilename(recipeName))
            {
                ZallavoControl.Controls.MessageBox.Show(this, "配方ID包含非法字符。");
                return;
            }
            if (recipeName.FirstOrDefault() == '.' || recipeName.LastOrDefault() == '.')
            {
                ZallavoControl.Controls.MessageBox.Show(this, "配方ID首尾字符不能为'.'。");
                return;
            }

            this.ItemName = recipeName;
            // Setting DialogResult on a window shown with ShowDialog closes it and returns true to
            // the caller.
            this.DialogResult = true;
        }

        /// <summary>
        /// Joins the invalid file-name and path characters, escapes them with Regex.Escape and
        /// wraps them in brackets as one character class; IsMatch is true when any one of them
        /// appears anywhere in the name.
        /// </summary>
        private bool IsValidFilename(string testName)
        {
            string invalidChars = new string(System.IO.Path.GetInvalidFileNameChars())
                                  + new string(System.IO.Path.GetInvalidPathChars());
            var invalidReStr = string.Format(@"[{0}]", System.Text.RegularExpressions.Regex.Escape(invalidChars));

            var containsABadCharacter = new System.Text.RegularExpressions.Regex(invalidReStr);
            return containsABadCharacter.IsMatch(testName);
        }

        /// <summary>
        /// 为配方名赋值
        /// </summary>
        /// <param name="text">配方名</param>
        public void UpdatePPID(string text)
        {
            this.txtRecipeName.Text = text;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult or ItemName, so the caller sees a cancelled
            // dialog.
            this.Close();
        }
    }
}
