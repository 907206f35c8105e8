/*
 * Holds two application-wide flags, read-only mode and whether apply is enabled, as dependency
 * properties on a shared Instance, so they can act as binding sources with change notification.
 */
using System.Windows;

namespace ZalmeFen.Controls.UIControl
{
    public class UIControlManager : DependencyObject
    {
        public static readonly DependencyProperty IsReadOnlyProperty;

        public static readonly DependencyProperty IsApplyEnabledProperty;

        public bool IsReadOnly
        {
            get { return (bool) GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public bool IsApplyEnabled
        {
            get { return (bool) GetValue(IsApplyEnabledProperty); }
            set { SetValue(IsApplyEnabledProperty, value); }
        }

        public static UIControlManager Instance { get; private set; }

        static UIControlManager()
        {
            // IsReadOnly starts false and IsApplyEnabled starts true.
            IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(UIControlManager),
                new UIPropertyMetadata(false));
            IsApplyEnabledProperty = DependencyProperty.Register("IsApplyEnabled", typeof(bool), typeof(UIControlManager),
                new UIPropertyMetadata(true));
            // Created after both properties are registered; the public constructor still allows
            // further, independent instances.
            Instance = new UIControlManager();
        }

        public UIControlManager()
        {
        }
    }
}
