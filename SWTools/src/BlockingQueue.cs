using System.Collections.Concurrent;

namespace SWTools
{
    // First in, first out; deQ waits while the queue is empty.
    public class BlockingQueue<T>
    {
        private BlockingCollection<T> blockingQ = new BlockingCollection<T>(new ConcurrentQueue<T>());

        public void enQ(T item)
        {
            blockingQ.Add(item);
        }

        public T deQ()
        {
            return blockingQ.Take();
        }
    }
}
