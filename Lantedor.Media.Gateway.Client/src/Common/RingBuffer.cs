namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Fixed-capacity circular queue; when full, a write overwrites the oldest item. Not thread
    /// safe.
    /// </summary>
    internal class RingBuffer<T>
    {
        #region Fields

        protected readonly T[] m_buffer;
        protected readonly int m_bufferSize;
        protected int m_readIndex;
        protected int m_writeIndex;

        #endregion

        #region Public properties

        /// <summary>
        /// Returns the available space against its capacity.
        /// </summary>
        public int Available
        {
            get { return Length - Count; }
        }

        /// <summary>
        /// Returns number of items.
        /// </summary>
        public int Count { get; protected set; }

        /// <summary>
        /// Returns capacity.
        /// </summary>
        public int Length
        {
            get { return m_bufferSize; }
        }

        internal T this[int index]
        {
            get
            {
                // The index counts from the oldest item and wraps around the end of the array.
                return m_buffer[ ( m_readIndex + index ) % m_bufferSize ];
            }

            set
            {
                // The index counts from the write position, not from the oldest item.
                m_buffer[ ( m_writeIndex + index ) % m_bufferSize ] = value;
            }
        }

        #endregion


        #region Constructors

        /// <summary>
        /// The size must be positive: zero makes every modulo throw, and a negative size fails on
        /// allocation.
        /// </summary>
        public RingBuffer( int size )
        {
            m_bufferSize = size;
            m_buffer = new T[ m_bufferSize ];
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Clears the buffer, resetting all read / write pointers,
        /// but keeping the existing data results.
        /// </summary>
        public void Clear()
        {
            // Only the indexes reset; old items stay referenced in the array until overwritten.
            Clear( /*Clear buffer = */false );
        }

        /// <summary>
        /// Clears the buffer, resetting all read / write pointers,
        /// and clearing the buffer (filling it with 0s) if <param name = "clearData">clearData param</param> is set to <b>True</b>.
        /// </summary>
        public void Clear( bool clearData )
        {
            // Reset indexes
            m_writeIndex = 0;
            m_readIndex = 0;
            Count = 0;

            if( clearData )
            {
                // Clearing the data drops references so that old items can be collected.
                for( int i = 0; i < m_buffer.Length; ++i )
                {
                    m_buffer[ i ] = default( T );
                }
            }
        }

        /// <summary>
        /// Discards a specific amount of data. Analogous to read,
        /// except that the data is not returned.
        /// </summary>
        public void Discard( int itemCount )
        {
            // Make sure we don't go below the expected size
            if( Count < itemCount )
                itemCount = Count;

            // Update indexes
            m_readIndex = ( m_readIndex + itemCount ) % m_bufferSize;
            Count -= itemCount;
        }

        /// <summary>
        /// Peeks the next result in the buffer.
        /// </summary>
        public T Peek()
        {
            // Peek is not guarded by Count, so on an empty buffer it returns whatever sits at the
            // read index, such as a stale item or the default.
            return m_buffer[ m_readIndex ];
        }

        /// <summary>
        /// Peeks the very first element in the buffer.
        /// </summary>
        public T PeekFirst()
        {
            return Peek();
        }

        /// <summary>
        /// Peeks the last element in the buffer.
        /// </summary>
        public T PeekLast()
        {
            if( Count > 0 )
            {
                var index = m_writeIndex;
                // The write index points past the newest item, so step back once and wrap to the
                // end when it is zero.
                if( index == 0 )
                {
                    index = m_bufferSize;
                }
                index--;

                return m_buffer[ index ];
            }

            return default( T );
        }

        /// <summary>
        /// Peeks the last y elements in the buffer.
        /// </summary>
        public int PeekLastEntries( T[] buffer )
        {
            // Copies at most the number of items held. Example: 5 items into a 3-slot array copies
            // the newest 3, oldest first.
            int actualCount = System.Math.Min( Count, buffer.Length );

            int left = actualCount;

            int index = m_writeIndex;
            while( left > 0 )
            {
                if( index == 0 )
                {
                    index = m_bufferSize;
                }
                index--;

                left--;

                // Fills the array from the back so it ends in oldest-to-newest order.
                buffer[ left ] = m_buffer[ index ];
            }

            return actualCount;
        }


        /// <summary>
        /// Reads a result from the buffer. Returns the default value of T if no Data are
        /// available.
        /// </summary>
        public T Read()
        {
            if( Count > 0 )
            {
                int index = m_readIndex;
                m_readIndex = ( m_readIndex + 1 ) % m_bufferSize;
                Count--;
                return m_buffer[ index ];
            }

            return default( T );
        }

        /// <summary>
        /// Writes a result to the buffer. If the buffer is full, then erases the
        /// first entry and writes this data as the last one of the buffer.
        /// </summary>
        public void Write( T data )
        {
            // For value types such as DateTime this check is always false.
            if( data == null )
            {
                throw new System.InvalidOperationException( "data cannot be null" );
            }

            // The item is stored before the count check, so when full it overwrites the oldest
            // slot, which Read then skips.
            m_buffer[ m_writeIndex ] = data;
            m_writeIndex = ( m_writeIndex + 1 ) % m_bufferSize;

            int newCount = Count + 1;
            Count = newCount;

            // Count briefly reaches capacity plus one; Read advances past the overwritten oldest
            // item and restores the count.
            if( newCount > Length )
            {
                Read();
            }
        }

        #endregion
    }
}
