// Stand-in for MvvmCross 6 Messenger plugin (not served here): publish/subscribe by message type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace MvvmCross.Plugin.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender ?? throw new ArgumentNullException(nameof(sender));
        }

        public object Sender { get; }
    }

    /// <summary>
    /// Keeps a subscription alive: the hub holds tokens weakly, as MvvmCross does by default, so a
    /// subscription ends when its token is disposed or no longer referenced.
    /// </summary>
    public sealed class MvxSubscriptionToken : IDisposable
    {
        readonly Action _unsubscribe;

        internal MvxSubscriptionToken(Type messageType, Action<object> deliver, Action unsubscribe)
        {
            MessageType = messageType;
            Deliver = deliver;
            _unsubscribe = unsubscribe;
        }

        internal Type MessageType { get; }
        internal Action<object> Deliver { get; }

        public void Dispose() => _unsubscribe();
    }

    public interface IMvxMessenger
    {
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;
        MvxSubscriptionToken SubscribeOnThreadPoolThread<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;
    }

    public class MvxMessengerHub : IMvxMessenger
    {
        readonly List<WeakReference<MvxSubscriptionToken>> _subscriptions = new List<WeakReference<MvxSubscriptionToken>>();

        /// <summary>Delivers on the publishing thread to every live subscriber of exactly the message's type.</summary>
        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            List<MvxSubscriptionToken> live;
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(w => !w.TryGetTarget(out _));
                // Subscribers are matched on the message's runtime type in this stub, while
                // MvvmCross matches on TMessage and falls back to the runtime type only when
                // TMessage is MvxMessage itself.
                live = _subscriptions.Select(w => w.TryGetTarget(out var t) ? t : null)
                                     .Where(t => t != null && t.MessageType == message.GetType()).ToList();
            }
            foreach (var token in live)
                token.Deliver(message);
        }

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
            => Add<TMessage>(m => deliveryAction((TMessage)m));

        public MvxSubscriptionToken SubscribeOnThreadPoolThread<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
            => Add<TMessage>(m => ThreadPool.QueueUserWorkItem(_ => deliveryAction((TMessage)m)));

        MvxSubscriptionToken Add<TMessage>(Action<object> deliver)
        {
            WeakReference<MvxSubscriptionToken> entry = null;
            var token = new MvxSubscriptionToken(typeof(TMessage), deliver, () => { lock (_subscriptions) _subscriptions.Remove(entry); });
            entry = new WeakReference<MvxSubscriptionToken>(token);
            lock (_subscriptions) _subscriptions.Add(entry);
            return token;
        }
    }
}
