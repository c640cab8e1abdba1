// Stand-in for Apache.NMS's client interfaces (the library is not shipped here).
using System;

namespace Apache.NMS
{
    public interface IConnectionFactory
    {
        IConnection CreateConnection();
    }

    public interface IConnection : IDisposable
    {
        void Start();
        void Close();
        ISession CreateSession();
    }

    public interface ISession : IDisposable
    {
        ITopic GetTopic(string name);
        ITextMessage CreateTextMessage(string text);
        IMessageProducer CreateProducer(IDestination destination);
        IMessageConsumer CreateConsumer(IDestination destination);
        void Close();
    }

    public interface IMessageProducer : IDisposable
    {
        void Send(IMessage message);
        void Close();
    }

    public delegate void MessageListener(IMessage message);

    public interface IMessageConsumer : IDisposable
    {
        event MessageListener Listener;
        IMessage Receive(TimeSpan timeout);
        void Close();
    }

    public interface IDestination { }

    public interface ITopic : IDestination
    {
        string TopicName { get; }
    }

    /// <summary>
    /// This stub's IMessage is empty. Apache.NMS's IMessage also declares members such as
    /// Acknowledge and the NMS header properties.
    /// </summary>
    public interface IMessage { }

    public interface ITextMessage : IMessage
    {
        string Text { get; set; }
    }
}
