// Stand-in for Stylet's event aggregator: publishes a message to every subscriber that handles
// its type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Stylet
{
    public interface IHandle
    {
    }

    public interface IHandle<in TMessageType> : IHandle
    {
        void Handle(TMessageType message);
    }

    public interface IEventAggregator
    {
        /// <summary>
        /// This stub has no channels; Stylet's Subscribe and PublishWithDispatcher also take
        /// channel names and deliver only to handlers on a shared channel, while here every
        /// subscriber of a matching type gets every message.
        /// </summary>
        void Subscribe(IHandle handler);

        void Unsubscribe(IHandle handler);

        void PublishWithDispatcher(object message, Action<Action> dispatcher);
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly List<WeakReference<IHandle>> handlers = new List<WeakReference<IHandle>>();

        public void Subscribe(IHandle handler)
        {
            lock (handlers)
            {
                if (!handlers.Any(h => h.TryGetTarget(out var target) && ReferenceEquals(target, handler)))
                    handlers.Add(new WeakReference<IHandle>(handler));
            }
        }

        public void Unsubscribe(IHandle handler)
        {
            lock (handlers)
            {
                handlers.RemoveAll(h => !h.TryGetTarget(out var target) || ReferenceEquals(target, handler));
            }
        }

        /// <summary>
        /// Calls Handle on every live subscriber that implements IHandle&lt;T&gt; for a T the
        /// message is.
        /// </summary>
        public void PublishWithDispatcher(object message, Action<Action> dispatcher)
        {
            List<IHandle> targets;
            lock (handlers)
            {
                handlers.RemoveAll(h => !h.TryGetTarget(out _));
                targets = handlers.Select(h => h.TryGetTarget(out var target) ? target : null).Where(t => t != null).ToList();
            }
            var messageType = message.GetType();
            foreach (var target in targets)
            {
                foreach (var handleType in target.GetType().GetInterfaces()
                    .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IHandle<>) && i.GetGenericArguments()[0].IsAssignableFrom(messageType)))
                {
                    var method = handleType.GetMethod("Handle");
                    dispatcher(() => method.Invoke(target, new[] { message }));
                }
            }
        }
    }

    public static class EventAggregatorExtensions
    {
        public static void Publish(this IEventAggregator eventAggregator, object message)
        {
            eventAggregator.PublishWithDispatcher(message, a => a());
        }

        public static void PublishOnUIThread(this IEventAggregator eventAggregator, object message)
        {
            eventAggregator.PublishWithDispatcher(message, Execute.OnUIThread);
        }
    }

    /// <summary>
    /// Runs work on the UI thread through the dispatcher the host sets; with none set it runs at once.
    /// </summary>
    public static class Execute
    {
        public static Action<Action> Dispatcher { get; set; }

        public static void OnUIThread(Action action)
        {
            if (Dispatcher == null) action();
            else Dispatcher(action);
        }
    }
}
