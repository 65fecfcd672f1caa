/*
 * Fixed-capacity FIFO over an array. Write stores at the write index and Read takes from the read
 * index, both wrapping modulo the size, and Count tracks how many items sit between them. When the
 * buffer is full, Write overwrites the oldest item, so it holds the most recent Length writes.
 */
namespace Lantedor.Sdk.Rest.Client.Helpers
{
    internal class RingBuffer<T>
    {
        protected readonly T[] m_buffer;
        protected readonly int m_bufferSize;
        protected int m_readIndex;
        protected int m_writeIndex;

        public int Available => Length - Count;

        public int Count { get; protected set; }

        public int Length { get { return m_bufferSize; } }

        internal T this[int index]
        {
            // Index 0 is the oldest unread item, while the setter instead offsets from the write
            // index.
            get { return m_buffer[(m_readIndex + index) % m_bufferSize]; }
            set { m_buffer[(m_writeIndex + index) % m_bufferSize] = value; }
        }

        public RingBuffer(int size)
        {
            m_bufferSize = size;
            m_buffer = new T[m_bufferSize];
        }

        public void Clear()
        {
            Clear(false);
        }

        /// <summary>
        /// Without clearData, only the indices and Count reset, and old items stay in the array.
        /// </summary>
        public void Clear(bool clearData)
        {
            m_writeIndex = 0;
            m_readIndex = 0;
            Count = 0;
            if (clearData)
            {
                for (int i = 0; i < m_buffer.Length; m_buffer[i]=default!, i++) ;
            }
        }

        public void Discard(int itemCount)
        {
            // Asking to discard more than Count drops every stored item.
            if (Count < itemCount)
                itemCount = Count;
            m_readIndex = (m_readIndex + itemCount) % m_bufferSize;
            Count -= itemCount;
        }

        public T Peek()
        {
            return m_buffer[m_readIndex];
        }

        public T? PeekFirst()
        {
            return Peek();
        }

        public T? PeekLast()
        {
            if (Count > 0)
            {
                int i = m_writeIndex;
                if (i == 0)
                {
                    i = m_bufferSize;
                }
                i--;
                return m_buffer[i];
            }
            else
                return default(T);
        }

        public int PeekLastEntries(T[] buffer)
        {
            // Copies the newest min(Count, buffer.Length) items, with the newest landing in the
            // last copied slot. With Count 5 and a 3-slot buffer, the three newest items are
            // copied oldest first.
            var length = Math.Min(Count, buffer.Length);
            var k = length;
            var index = m_writeIndex;
            while (k > 0)
            {
                if (index == 0)
                {
                    index = m_bufferSize;
                }
                index--;
                k--;
                buffer[k] = m_buffer[index];
            }
            return length;
        }

        public T? Read()
        {
            if (Count > 0)
            {
                var result = m_readIndex;
                m_readIndex = (m_readIndex + 1) % m_bufferSize;
                --Count;
                return m_buffer[result];
            }

            return default(T);
        }

        public void Write(T data)
        {
            if (data == null!)
            {
                throw new InvalidOperationException("data cannot be null");
            }

            m_buffer[m_writeIndex] = data;
            m_writeIndex = (m_writeIndex + 1) % m_bufferSize;
            // With size 3 holding a,b,c, writing d overwrites a at index 0 and Count becomes 4.
            // Read then advances the read index to 1, leaving b,c,d.
            if (++Count > Length)
            {
                Read();
            }
        }
    }
}
