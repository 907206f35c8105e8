// Stand-in for Stylet's XAML helpers: View.Model shows the view of a view model (found by name,
// FooViewModel -> FooView), and {s:Action Name} calls a method of the DataContext.
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace Stylet.Xaml
{
    public static class View
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.RegisterAttached(
            "Model", typeof(object), typeof(View), new PropertyMetadata(null, OnModelChanged));

        /// <summary>
        /// The object {s:Action} calls; inherited by the elements below the view, item templates
        /// included. Without it the element's DataContext is called.
        /// </summary>
        public static readonly DependencyProperty ActionTargetProperty = DependencyProperty.RegisterAttached(
            "ActionTarget", typeof(object), typeof(View), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static object GetActionTarget(DependencyObject obj) => obj.GetValue(ActionTargetProperty);

        public static void SetActionTarget(DependencyObject obj, object value) => obj.SetValue(ActionTargetProperty, value);

        public static object GetModel(DependencyObject obj) => obj.GetValue(ModelProperty);

        public static void SetModel(DependencyObject obj, object value) => obj.SetValue(ModelProperty, value);

        private static void OnModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ContentControl host)) return;
            if (e.NewValue == null)
            {
                host.Content = null;
                return;
            }
            var view = CreateViewForModel(e.NewValue);
            view.DataContext = e.NewValue;
            SetActionTarget(view, e.NewValue);
            host.Content = view;
            if (e.NewValue is IViewAware aware) aware.AttachView(view);
            // Activating the screen here is this stub's own step; in Stylet, a screen shown
            // through View.Model alone is not activated, and its conductor does that.
            if (e.NewValue is Screen screen) screen.Activate();
        }

        /// <summary>
        /// The view's type is the model's full name with "ViewModel" replaced by "View", looked up
        /// in the model's assembly.
        /// </summary>
        public static FrameworkElement CreateViewForModel(object model)
        {
            var modelType = model.GetType();
            var viewName = modelType.FullName.Replace("ViewModel", "View");
            var viewType = modelType.Assembly.GetType(viewName)
                ?? throw new InvalidOperationException($"No view {viewName} for {modelType.Name}");
            return (FrameworkElement)Activator.CreateInstance(viewType);
        }
    }

    /// <summary>
    /// Calls the named method of the element's DataContext, as a command or as an event handler.
    /// </summary>
    public class ActionExtension : MarkupExtension
    {
        public ActionExtension()
        {
        }

        public ActionExtension(string method)
        {
            Method = method;
        }

        public string Method { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var target = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));
            var element = target?.TargetObject as FrameworkElement;
            if (target?.TargetProperty is EventInfo info)
                return Delegate.CreateDelegate(info.EventHandlerType, new EventAction(element, Method), typeof(EventAction).GetMethod(nameof(EventAction.Invoke)));
            if (target?.TargetProperty is MethodInfo adder)
                return Delegate.CreateDelegate(adder.GetParameters()[1].ParameterType, new EventAction(element, Method), typeof(EventAction).GetMethod(nameof(EventAction.Invoke)));
            return new CommandAction(element, Method);
        }

        private static void Call(FrameworkElement element, string method, object parameter)
        {
            var model = element == null ? null : View.GetActionTarget(element) ?? element.DataContext;
            // Only methods with no parameter or one parameter are found, and the first match by
            // name is taken; Stylet's event actions can also call a method that takes both the
            // sender and the event arguments.
            var info = model?.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= 1)
                ?? throw new InvalidOperationException($"No method {method} on {model?.GetType().Name}");
            var declared = info.GetParameters();
            // A parameter of another type that has a default value gets its default.
            if (declared.Length == 1 && declared[0].HasDefaultValue && !declared[0].ParameterType.IsInstanceOfType(parameter))
                parameter = declared[0].DefaultValue;
            info.Invoke(model, declared.Length == 0 ? null : new[] { parameter });
        }

        private sealed class EventAction
        {
            private readonly FrameworkElement element;
            private readonly string method;

            public EventAction(FrameworkElement element, string method)
            {
                this.element = element;
                this.method = method;
            }

            public void Invoke(object sender, EventArgs e) => Call(element, method, e);
        }

        private sealed class CommandAction : ICommand
        {
            private readonly FrameworkElement element;
            private readonly string method;

            public CommandAction(FrameworkElement element, string method)
            {
                this.element = element;
                this.method = method;
            }

            /// <summary>
            /// CanExecute is always true and this event never fires; Stylet's CommandAction reads a
            /// Can&lt;Method&gt; guard property on the target and raises CanExecuteChanged when
            /// that property changes.
            /// </summary>
            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter) => true;

            public void Execute(object parameter) => Call(element, method, parameter);
        }
    }
}
