// Stand-in for Apache.NMS.ActiveMQ (the ActiveMQ provider and its broker): messages sent to a topic go to
// every open consumer of that topic in this process, keyed by the broker URI and the topic name, and each is printed on
// the console, one line with its topic. A closed connection makes no sessions and a closed session sends nothing, as the
// real client refuses them.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Apache.NMS.ActiveMQ
{
    public class ConnectionFactory : IConnectionFactory
    {
        readonly string brokerUri;

        public ConnectionFactory(string brokerUri) { this.brokerUri = brokerUri; }
        public ConnectionFactory(Uri brokerUri) : this(brokerUri.OriginalString) { }

        public IConnection CreateConnection() => new Connection(brokerUri);
    }

    static class Broker
    {
        static readonly Dictionary<string, List<MessageConsumer>> subscribers = new Dictionary<string, List<MessageConsumer>>();

        static string Key(string brokerUri, ITopic topic) => brokerUri + "\n" + topic.TopicName;

        public static void Subscribe(string brokerUri, ITopic topic, MessageConsumer c)
        {
            lock (subscribers)
            {
                if (!subscribers.TryGetValue(Key(brokerUri, topic), out var list)) subscribers[Key(brokerUri, topic)] = list = new List<MessageConsumer>();
                list.Add(c);
            }
        }

        public static void Unsubscribe(string brokerUri, ITopic topic, MessageConsumer c)
        {
            lock (subscribers)
                if (subscribers.TryGetValue(Key(brokerUri, topic), out var list)) list.Remove(c);
        }

        public static void Publish(string brokerUri, ITopic topic, ITextMessage message)
        {
            MessageConsumer[] targets;
            lock (subscribers)
                targets = subscribers.TryGetValue(Key(brokerUri, topic), out var list) ? list.ToArray() : new MessageConsumer[0];
            Console.WriteLine("  message to topic://" + topic.TopicName + ": " + message.Text.Replace("\n", " | "));
            foreach (var c in targets) c.Deliver(new TextMessage(message.Text));
        }
    }

    class Connection : IConnection
    {
        internal readonly string BrokerUri;
        internal bool Started, Closed;
        readonly List<Session> sessions = new List<Session>();

        public Connection(string brokerUri) { BrokerUri = brokerUri; }

        public void Start()
        {
            Started = true;
            foreach (var s in sessions.ToArray()) s.Dispatch();
        }

        public ISession CreateSession()
        {
            if (Closed) throw new InvalidOperationException("The connection is already closed!");
            var s = new Session(this);
            sessions.Add(s);
            return s;
        }

        public void Close()
        {
            foreach (var s in sessions.ToArray()) s.Close();
            sessions.Clear();
            Started = false;
            Closed = true;
        }

        public void Dispose() => Close();
    }

    class Session : ISession
    {
        internal readonly Connection Connection;
        internal bool Closed;
        readonly List<MessageConsumer> consumers = new List<MessageConsumer>();

        public Session(Connection connection) { Connection = connection; }

        public ITopic GetTopic(string name) => new Topic(name);
        public ITextMessage CreateTextMessage(string text) => new TextMessage(text);
        public IMessageProducer CreateProducer(IDestination destination) => new MessageProducer(this, (ITopic)destination);

        public IMessageConsumer CreateConsumer(IDestination destination)
        {
            var c = new MessageConsumer(this, (ITopic)destination);
            consumers.Add(c);
            return c;
        }

        internal void Dispatch()
        {
            foreach (var c in consumers.ToArray()) c.Dispatch();
        }

        internal void Forget(MessageConsumer c) => consumers.Remove(c);

        public void Close()
        {
            foreach (var c in consumers.ToArray()) c.Close();
            Closed = true;
        }

        public void Dispose() => Close();
    }

    class MessageProducer : IMessageProducer
    {
        readonly Session session;
        readonly ITopic topic;

        public MessageProducer(Session session, ITopic topic) { this.session = session; this.topic = topic; }

        public void Send(IMessage message)
        {
            if (session.Closed) throw new InvalidOperationException("The Session is closed");
            Broker.Publish(session.Connection.BrokerUri, topic, (ITextMessage)message);
        }
        /// <summary>
        /// Closing a producer does nothing in this stub, so Send still works afterwards. The real
        /// ActiveMQ producer refuses to send once it is closed.
        /// </summary>
        public void Close() { }
        public void Dispose() => Close();
    }

    // A topic subscriber: messages wait in its queue until the connection is started; then a listener
    // gets them at once (on the thread that sends or starts), otherwise Receive takes them.
    class MessageConsumer : IMessageConsumer
    {
        readonly Session session;
        readonly ITopic topic;
        readonly Queue<IMessage> pending = new Queue<IMessage>();
        MessageListener listener;

        public MessageConsumer(Session session, ITopic topic)
        {
            this.session = session;
            this.topic = topic;
            Broker.Subscribe(session.Connection.BrokerUri, topic, this);
        }

        public event MessageListener Listener
        {
            add { lock (pending) listener += value; Dispatch(); }
            remove { lock (pending) listener -= value; }
        }

        internal void Deliver(IMessage message)
        {
            lock (pending) pending.Enqueue(message);
            Dispatch();
        }

        internal void Dispatch()
        {
            while (true)
            {
                IMessage m;
                MessageListener l;
                lock (pending)
                {
                    Monitor.PulseAll(pending);
                    if (listener == null || !session.Connection.Started || pending.Count == 0) return;
                    m = pending.Dequeue();
                    l = listener;
                }
                l(m);
            }
        }

        public IMessage Receive(TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            lock (pending)
            {
                while (!session.Connection.Started || pending.Count == 0)
                {
                    var left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero) return null;
                    Monitor.Wait(pending, left);
                }
                return pending.Dequeue();
            }
        }

        public void Close()
        {
            Broker.Unsubscribe(session.Connection.BrokerUri, topic, this);
            session.Forget(this);
        }

        public void Dispose() => Close();
    }

    class Topic : ITopic
    {
        public Topic(string name) { TopicName = name; }
        public string TopicName { get; }
    }

    class TextMessage : ITextMessage
    {
        public TextMessage(string text) { Text = text; }
        public string Text { get; set; }
    }
}
