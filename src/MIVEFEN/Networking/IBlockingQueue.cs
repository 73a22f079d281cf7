/*
 * Queue contract for class-typed messages, with blocking, timed and non-blocking dequeues,
 * closing, and per-peer instances.
 */
using System.Threading;

namespace MIVEFEN.Networking
{
    public interface IBlockingQueue<T> where T : class
    {
        void Enqueue(T message);

        T Dequeue();

        T Dequeue(int timeout);

        T DequeueNonBlocking();

        void Close();

        IBlockingQueue<T> GetForNewPeer();

        void SetShutdownWaitHandle(EventWaitHandle shutdownHandle);
    }
}
