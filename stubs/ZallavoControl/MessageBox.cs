// Stand-in for the maker's control library: its message box, shown through WPF's own. The text is
// the message followed by the detail.
using System.Windows;

namespace ZallavoControl.Controls
{
    public static class MessageBox
    {
        public static MessageBoxResult Show(string message) => Show(null, message, null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);

        public static MessageBoxResult Show(string message, string detail) => Show(null, message, detail, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);

        public static MessageBoxResult Show(Window owner, string message) => Show(owner, message, null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);

        public static MessageBoxResult Show(string message, string detail, string caption, MessageBoxButton button, MessageBoxImage image, MessageBoxResult defaultResult = MessageBoxResult.None)
            => Show(null, message, detail, caption, button, image, defaultResult);

        public static MessageBoxResult Show(Window owner, string message, string detail, string caption, MessageBoxButton button, MessageBoxImage image, MessageBoxResult defaultResult)
        {
            string text = string.IsNullOrEmpty(detail) ? message : string.IsNullOrEmpty(message) ? detail : message + "\n" + detail;
            return owner == null
                ? System.Windows.MessageBox.Show(text ?? "", caption ?? "", button, image, defaultResult)
                : System.Windows.MessageBox.Show(owner, text ?? "", caption ?? "", button, image, defaultResult);
        }
    }
}
