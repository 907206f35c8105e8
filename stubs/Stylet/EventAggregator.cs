// Stand-in for Stylet's event aggregator: publishes a message to every subscriber that handles
// its type, optionally on a channel.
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
        void Subscribe(IHandle handler, params string[] channels);

        void Unsubscribe(IHandle handler, params string[] channels);

        void PublishWithDispatcher(object message, Action<Action> dispatcher, params string[] channels);
    }

    public class EventAggregator : IEventAggregator
    {
        public const string DefaultChannel = "DefaultChannel";

        private readonly object gate = new object();
        private readonly List<(WeakReference<IHandle> Handler, HashSet<string> Channels)> handlers = new List<(WeakReference<IHandle>, HashSet<string>)>();

        public void Subscribe(IHandle handler, params string[] channels)
        {
            lock (gate)
            {
                var entry = handlers.FirstOrDefault(h => h.Handler.TryGetTarget(out var target) && ReferenceEquals(target, handler));
                var wanted = channels.Length == 0 ? new[] { DefaultChannel } : channels;
                if (entry.Handler != null) entry.Channels.UnionWith(wanted);
                else handlers.Add((new WeakReference<IHandle>(handler), new HashSet<string>(wanted)));
            }
        }

        public void Unsubscribe(IHandle handler, params string[] channels)
        {
            lock (gate)
            {
                foreach (var entry in handlers.Where(h => h.Handler.TryGetTarget(out var target) && ReferenceEquals(target, handler)).ToList())
                {
                    if (channels.Length == 0) handlers.Remove(entry);
                    else entry.Channels.ExceptWith(channels);
                }
            }
        }

        /// <summary>
        /// Calls Handle on every live subscriber to one of the channels that implements
        /// IHandle&lt;T&gt; for a T the message is.
        /// </summary>
        public void PublishWithDispatcher(object message, Action<Action> dispatcher, params string[] channels)
        {
            var wanted = channels.Length == 0 ? new[] { DefaultChannel } : channels;
            List<IHandle> targets;
            lock (gate)
            {
                handlers.RemoveAll(h => !h.Handler.TryGetTarget(out _));
                targets = handlers.Where(h => h.Channels.Overlaps(wanted))
                    .Select(h => h.Handler.TryGetTarget(out var target) ? target : null)
                    .Where(t => t != null).ToList();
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
        public static void Publish(this IEventAggregator eventAggregator, object message, params string[] channels)
        {
            eventAggregator.PublishWithDispatcher(message, a => a(), channels);
        }

        public static void PublishOnUIThread(this IEventAggregator eventAggregator, object message, params string[] channels)
        {
            eventAggregator.PublishWithDispatcher(message, Execute.OnUIThread, channels);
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
