/*
 * Creates named queues with the action that dequeued items are handed to.
 */
using System;

namespace PririRio.Queueing.Interfaces
{
    public interface IQueue<T>
    {
        void Enqueue(T item);
    }

    public interface IQueueFactory
    {
        IQueue<T> CreateQueue<T>(string name, Action<T> dequeueAction);
    }
}
