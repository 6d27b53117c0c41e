// Stand-in for UniRx's MessageBroker: one System.Reactive Subject a message type.
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace UniRx
{
    public class MessageBroker
    {
        public static readonly MessageBroker Default = new MessageBroker();

        private readonly Dictionary<Type, object> subjects = new Dictionary<Type, object>();

        /// <summary>Sends the message to the receivers of its type.</summary>
        public void Publish<T>(T message)
        {
            object subject;
            lock (subjects)
                subjects.TryGetValue(typeof(T), out subject);
            ((Subject<T>)subject)?.OnNext(message);
        }

        public IObservable<T> Receive<T>()
        {
            lock (subjects)
            {
                if (!subjects.TryGetValue(typeof(T), out object subject))
                    subjects[typeof(T)] = subject = new Subject<T>();
                return ((Subject<T>)subject).AsObservable();
            }
        }
    }
}
