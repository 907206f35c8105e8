/*
 * Dialog that collects a new folder name. Typing past the limit only raises a warning, while the
 * confirm button trims the text and checks it for emptiness, length, illegal characters and
 * leading or trailing dots. On success it stores the name in ItemName and sets DialogResult.
 * UpdatePPID prefills the box, and the cancel handler closes without a result.
 */
using System;
using System.Windows.Controls;
using ZallavoControl.Language;
using System.IO;
using System.Text.RegularExpressions;
using System.Linq;
using System.Windows;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// RecipeNewFolder.xaml 的交互逻辑
    /// </summary>
    public partial class RecipeNewFolder : Window
    {
        public RecipeNewFolder()
        {
            InitializeComponent();
        }

        private void TxtRecipeName_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txtbox = sender as TextBox;
            if (txtbox == null) return;

            // Warns once the text reaches 50 characters but leaves the text as it is; the hard
            // limit is enforced in the confirm handler.
            if(txtbox.Text.Length >= 50)
            {
                ZallavoControl.Controls.MessageBox.Show(
                    LangGet.GetMessage("RenameWindowPPIDCannotExceed50Characters")
                    );
            }
        }

        /// <summary>
        /// Set only after every check in the confirm handler passes; otherwise left unchanged.
        /// </summary>
        public string ItemName { get; set; }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtRecipeName.Text.Trim()))
            {
                
                ZallavoControl.Controls.MessageBox.Show(this,
                      LangGet.GetMessage("TheFolderNameCannotBeEmpty"));
                return;
            }

            string recipeName = txtRecipeName.Text.Trim();
            if (recipeName.Length == 0)
            {

                ZallavoControl.Controls.MessageBox.Show(this,
                  LangGet.GetMessage("TheFolderNameCannotBeEmpty"));
                return;
            }
            else if (recipeName.Length > 50)
            {
                ZallavoControl.Controls.MessageBox.Show(this,
                    LangGet.GetMessage("TheFolderNameExceeds50CharactersInLength"));
                return;
            }
            else if (IsValidFilename(recipeName))
            {
                ZallavoControl.Controls.MessageBox.Show(this,
                   LangGet.GetMessage("TheFolderNameContainsIllegalCharacters"));
                return;
            }
            else if (recipeName.FirstOrDefault() == '.' || recipeName.LastOrDefault() == '.')
            {
                ZallavoControl.Controls.MessageBox.Show(this,
                  LangGet.GetMessage("TheFirstAndLastCharactersOfAFolderNameCannotBe."));
                return;
            }
            ItemName = recipeName;
            // Setting DialogResult closes a window opened with ShowDialog and returns true to the
            // caller.
            this.DialogResult = true;
        }

        /// <summary>
        /// Returns true when the name contains any character from the invalid file-name or invalid
        /// path sets, so a true result means the name is rejected.
        /// </summary>
        private bool IsValidFilename(string testName)
        {
            string regexSearch = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
            Regex r = new Regex(string.Format("[{0}]", Regex.Escape(regexSearch)));
            return r.IsMatch(testName);
        }

        public void UpdatePPID(string text)
        {
            txtRecipeName.Text = text;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
