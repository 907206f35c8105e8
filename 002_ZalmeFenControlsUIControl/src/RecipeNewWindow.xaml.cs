/*
 * Dialog for entering a recipe ID and comment; it builds a RecipeItem in Item and closes with
 * DialogResult true once the ID passes validation. The string constructor prefills the ID and
 * attaches a live length warning. The RecipeItem constructor prefills the ID and comment and sets
 * a localized title. On confirm, the ID is checked in order for emptiness, a 50-character limit,
 * invalid file or path characters and a trailing dot, and the first failure shows a localized
 * message and stops.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Linq;
using System.Windows;
using ZallavoControl.Language;
using ZalmeFen.ManagerService;
using ZallavoControl.Controls;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// Interaction logic for RecipeNewWindow.xaml
    /// </summary>
    public partial class RecipeNewWindow : Window
    {
        public RecipeNewWindow(string PPID="")
        {
            InitializeComponent();
            txtRecipeName.Text = PPID;
            // Attached after the text is prefilled, so the initial value does not trigger the
            // warning.
            txtRecipeName.TextChanged += TxtRecipeName_TextChanged;
        }

        private void TxtRecipeName_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            System.Windows.Controls.TextBox textbox = sender as System.Windows.Controls.TextBox;
            if (textbox != null)
            {
                // Warns on every change while the text is over 50 characters but does not shorten
                // it; Button_Click is what enforces the limit.
                if (textbox.Text.Length > 50)
                {
                    ZallavoControl.Controls.MessageBox.Show(
                           LangGet.GetMessage("RenameWindowPPIDCannotExceed50Characters"));
                   
                }
            }
        }

        public RecipeNewWindow(RecipeItem recipeItem)
        {
            InitializeComponent();
            txtRecipeName.Text = recipeItem.PPID;
            rtxtComment.Document = new System.Windows.Documents.FlowDocument();
            // A null comment is replaced by an empty string on the passed-in item itself, before
            // the text is inserted.
            if (recipeItem.Comment == null)
                recipeItem.Comment = "";
            rtxtComment.Document.ContentStart.InsertTextInRun(recipeItem.Comment);
            Title = LangGet.GetMessage("RecipeNewWindowNewTitle");
        }

        public RecipeItem Item { get; set; }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

            if (string.IsNullOrEmpty(txtRecipeName.Text))
            {
                ZallavoControl.Controls.MessageBox.Show(this,
                        LangGet.GetMessage("RecipeIDCannotBeEmpty"));
                return;
            }
            var filename = txtRecipeName.Text.Trim();
            // The raw text is checked and then the trimmed text, so an ID made only of whitespace
            // also fails.
            if (filename.Length == 0)
            {
                ZallavoControl.Controls.MessageBox.Show(this,
                        LangGet.GetMessage("RecipeIDCannotBeEmpty"));
                return;

            }
            if (filename.Length > 50)
            {
                ZallavoControl.Controls.MessageBox.Show(this,
                        LangGet.GetMessage("RecipeIDLengthExceeds50Characters"));
                return;
            }
            // IsValidFilename returns true when it finds a forbidden character, so true here means
            // the ID is rejected.
            if (IsValidFilename(filename))
            {
                ZallavoControl.Controls.MessageBox.Show(this,
                        LangGet.GetMessage("RecipeIDContainsIllegalCharacters"));
                return;
            }
            // Only the last character is checked; LastOrDefault cannot hit the empty case because
            // that has already returned.
            if (filename.LastOrDefault() == '.')
            {
                ZallavoControl.Controls.MessageBox.Show(this,
                            LangGet.GetMessage("TheFirstAndLastCharactersOfTheRecipeIDCannotBe."));
                return;

            }
            var tr = new System.Windows.Documents.TextRange(rtxtComment.Document.ContentStart, rtxtComment.Document.ContentEnd);
           
            // The text of a TextRange over a FlowDocument ends with a paragraph break, and
            // removing the last two characters drops it, e.g. "abc\r\n" becomes "abc".
            string comment = tr.Text.Remove(tr.Text.Length - 2, 2);
            // CreateTime stores local time as text in 24-hour year-month-day order.
            Item = new RecipeItem()
            {
                PPID = filename,
                Comment = comment,
                CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
            };
            // Setting DialogResult closes a window shown with ShowDialog and returns true to the
            // caller, who then reads Item.
            DialogResult = true;
        }
        private bool IsValidFilename(string testName)
        {
            // Joins the platform's invalid file-name and path characters into one escaped
            // character class, so a single match anywhere is enough.
            string regexearch = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
            var reg = new Regex(string.Format("[{0}]", Regex.Escape(regexearch)));
            return reg.IsMatch(testName);
        }

        public void UpdatePPID(string text)
        {
            // Setting Text raises TextChanged, so when the handler is attached, an over-long value
            // brings up the length warning.
            txtRecipeName.Text = text;

        }
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Closes without setting Item or DialogResult, so ShowDialog returns false.
            this.Close();
        }
    }
}
