// Stand-in for Stylet's Screen: a view model that knows its view and is told when it is
// activated and when its view has loaded. The view is held as object, so a screen's logic also
// runs where no WPF is loaded.
using System.Windows;

namespace Stylet
{
    public interface IViewAware
    {
        object View { get; }

        void AttachView(object view);
    }

    public class Screen : PropertyChangedBase, IViewAware
    {
        public object View { get; private set; }

        private bool isActive;

        /// <summary>
        /// Keeps the view and calls OnViewLoaded once it has loaded.
        /// </summary>
        public virtual void AttachView(object view)
        {
            View = view;
            AttachLoaded((FrameworkElement)view);
        }

        private void AttachLoaded(FrameworkElement element)
        {
            if (element.IsLoaded) OnViewLoaded();
            else element.Loaded += (s, e) => OnViewLoaded();
        }

        /// <summary>
        /// Activates the screen once; OnActivate runs on the first call.
        /// </summary>
        public void Activate()
        {
            if (isActive) return;
            isActive = true;
            OnActivate();
        }

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnViewLoaded()
        {
        }
    }
}
