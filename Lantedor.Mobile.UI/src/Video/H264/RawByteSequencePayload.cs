/*
 * Reads H.264 RBSP fields from a byte range of a NAL unit. MpegBitstream drops emulation
 * prevention bytes as bytes are loaded. StandardBitstream holds up to 32 loaded bits in
 * CurrentDword, with SingleBitsAvailableCount counting the unread bits at its low end, most
 * significant first. The public methods add Exp-Golomb decoding and end-of-payload checks on top
 * of these reads. Lookahead code saves the reader state in an RbspBookmark and restores it
 * afterwards.
 */
using System;
using System.Linq;

namespace Lantedor.Mobile.UI.Video.H264
{
    internal class RawByteSequencePayload
    {
        private const int EmulationPreventionByte = 3;

        private readonly StandardBitstream _stream;
        public byte[] DataBuffer => _stream.Data;

        public RawByteSequencePayload(byte[] data, int size, int offset)
        {
            if (size + offset > data.Length)
                throw new IndexOutOfRangeException("The array is too small for the reported data size");

            _stream = new MpegBitstream(data, offset, size);
        }

        public uint GetBits(int numberOfBits) => _stream.GetBits(numberOfBits);

        public void SkipBits(int numberOfBits) => _stream.SkipBits(numberOfBits);

        public bool GetBool() => _stream.GetBits(1) == 1;

        public byte GetByte() => _stream.GetByte();

        public uint PeekBits(int numberOfBits) => _stream.PeekBits(numberOfBits);

        /// <summary>
        /// Maps codeNum k to a signed value: odd k gives (k &gt;&gt; 1) + 1 and even k gives -(k
        /// &gt;&gt; 1), so 1, 2, 3, 4, 5 become 1, -1, 2, -2, 3.
        /// </summary>
        public int GetSignedExpGolombNumber()
        {
            var result = GetUnsignedExpGolombNumber();
            return (result & 0x1) == 1 ? (int)(result >> 1) + 1 : -(int)(result >> 1);
        }

        /// <summary>
        /// Counts the leading zeros up to the first 1, then reads that many more bits and adds
        /// BitMask[n], which is 2^n - 1. For bits 00110: two zeros, then the 1, then 10 = 2, so the
        /// result is 3 + 2 = 5. A leading 1 gives 0.
        /// </summary>
        public uint GetUnsignedExpGolombNumber()
        {
            if (GetBool())
                return 0;

            var bitCount = 1;
            while (bitCount < 32 && !GetBool())
                ++bitCount;
            return StandardBitstream.BitMask[bitCount] + _stream.GetBits(bitCount);
        }

        /// <summary>
        /// True when syntax remains before the trailing bits: either the next bits are not a 1
        /// followed by zero padding to a byte boundary, or non-zero data follows that padding. The
        /// read position is left unchanged.
        /// </summary>
        public bool HasMoreData()
        {
            var retValue = false;
            if (!EndOfBufferReached(true))
            {
                var bookmark = _stream.GetBookmark();
                if (!RbspTrailingBits() || !EndOfBufferReached())
                    retValue = true;
                _stream.GoTo(bookmark);
            }

            return retValue;
        }

        public RbspBookmark GetBookmark() => _stream.GetBookmark();

        public void GoTo(RbspBookmark bookmark) => _stream.GoTo(bookmark);

        public bool EndOfBufferReached(bool checkForZeros = true)
        {
            if (!_stream.DataLeft) return true;

            return checkForZeros && IsOnlyZeros();
        }

        /// <summary>
        /// First consumes the unread bits of the current word one at a time. Then it skips 32 bits
        /// at a time, which loads the following bytes into CurrentDword, and requires each loaded
        /// word to be zero. The position is restored before it returns.
        /// </summary>
        private bool IsOnlyZeros()
        {
            var result = true;
            var bookmark = _stream.GetBookmark();

            while (_stream.SingleBitsAvailableCount != 0 & result)
                result = !GetBool();

            while (result && _stream.DataLeft)
            {
                _stream.SkipBits(32);
                result = _stream.CurrentDword == 0;
            }

            _stream.GoTo(bookmark);
            return result;
        }

        /// <summary>
        /// True only if the next bit is 1 and every bit after it up to a byte boundary is 0. It
        /// consumes those bits, so callers take a bookmark first.
        /// </summary>
        private bool RbspTrailingBits()
        {
            var hasTrailingBitsSet = false;
            if (!EndOfBufferReached(false))
            {
                hasTrailingBitsSet = GetBool();
                while (!_stream.IsByteAligned)
                {
                    hasTrailingBitsSet &= !GetBool();
                }
            }

            return hasTrailingBitsSet;
        }

        private class StandardBitstream
        {
            /// <summary>
            /// BitMask[x] has the low x bits set for x from 1 to 32; for example BitMask[3] is 7
            /// and BitMask[32] is uint.MaxValue.
            /// </summary>
            public static readonly uint[] BitMask = Enumerable.Range(0, 33).Select(x => uint.MaxValue >> (32 - x)).ToArray();
            public readonly byte[] Data;
            protected readonly int Size;

            protected int ByteOffset;
            protected int ZeroCount;

            public int SingleBitsAvailableCount { get; private set; }
            public uint CurrentDword { get; private set; }

            public bool DataLeft => ByteOffset < Size || SingleBitsAvailableCount != 0;
            /// <summary>
            /// Bits are counted from the low end of the current dword and are loaded whole bytes at a
            /// time, so alignment means the count of remaining bits is a multiple of 8.
            /// </summary>
            public bool IsByteAligned => (SingleBitsAvailableCount % 8) == 0;

            public StandardBitstream(byte[] data, int offset, int size)
            {
                Data = data;
                // Size is an exclusive end index into Data, not a length.
                Size = size + offset;
                ByteOffset = offset;

                MoveNextDword();
            }

            public RbspBookmark GetBookmark() =>
                new RbspBookmark
                {
                    BitOffset = SingleBitsAvailableCount,
                    ZeroCount = ZeroCount,
                    ByteOffset = ByteOffset,
                    CurrentDword = CurrentDword
                };

            public void GoTo(RbspBookmark bookmark)
            {
                ZeroCount = bookmark.ZeroCount;
                ByteOffset = bookmark.ByteOffset;
                CurrentDword = bookmark.CurrentDword;
                SingleBitsAvailableCount = bookmark.BitOffset;
            }

            protected virtual byte ReadByte() => Data[ByteOffset++];

            /// <summary>
            /// Shifts up to four more bytes into CurrentDword and adds 8 to
            /// SingleBitsAvailableCount for each byte. Because it adds to the count rather than
            /// setting it, callers invoke it only when the count is zero or about to go negative.
            /// </summary>
            protected void MoveNextDword()
            {
                if (ByteOffset < Size)
                {
                    CurrentDword = (CurrentDword << 8) | ReadByte();
                    if (ByteOffset < Size)
                    {
                        CurrentDword = (CurrentDword << 8) | ReadByte();
                        if (ByteOffset < Size)
                        {
                            CurrentDword = (CurrentDword << 8) | ReadByte();
                            if (ByteOffset < Size)
                            {
                                CurrentDword = (CurrentDword << 8) | ReadByte();
                                SingleBitsAvailableCount += 32;
                            }
                            else
                            {
                                SingleBitsAvailableCount += 24;
                            }
                        }
                        else
                        {
                            SingleBitsAvailableCount += 16;
                        }
                    }
                    else
                    {
                        SingleBitsAvailableCount += 8;
                    }
                }
            }

            /// <summary>
            /// When too few bits remain, the leftover bits are shifted up by the shortfall, the
            /// next word is loaded, and the missing bits are taken from its top. Example: with 101
            /// left, a 5-bit request and a next byte of 0xC0, 101 &lt;&lt; 2 = 10100, 11 is ORed
            /// in, and the result is 10111 = 23. Past the end the missing bits read as zero.
            /// </summary>
            public uint GetBits(int numberOfBits)
            {
                uint result;
                if (numberOfBits <= SingleBitsAvailableCount)
                {
                    SingleBitsAvailableCount -= numberOfBits;
                    result = CurrentDword >> SingleBitsAvailableCount;
                }
                else
                {
                    var extraBitsToRead = numberOfBits - SingleBitsAvailableCount;
                    result = CurrentDword << extraBitsToRead;
                    MoveNextDword();
                    SingleBitsAvailableCount -= numberOfBits;
                    if (SingleBitsAvailableCount >= 0)
                    {
                        result |= (BitMask[extraBitsToRead] & (CurrentDword >> SingleBitsAvailableCount));
                    }
                    else
                    {
                        result |= (BitMask[extraBitsToRead] & (CurrentDword << -SingleBitsAvailableCount));
                        SingleBitsAvailableCount = 0;
                    }
                }

                return result & BitMask[numberOfBits];
            }

            public byte GetByte() => (byte)GetBits(8);

            /// <summary>
            /// Loads words until the skip is covered; skipping past the end leaves the reader empty
            /// with a count of zero.
            /// </summary>
            public void SkipBits(int numberOfBits)
            {
                SingleBitsAvailableCount -= numberOfBits;
                while (SingleBitsAvailableCount < 0 && ByteOffset < Size)
                {
                    MoveNextDword();
                }

                if (SingleBitsAvailableCount < 0)
                    SingleBitsAvailableCount = 0;
            }

            /// <summary>
            /// Returns the upcoming bits left-aligned, so the caller takes the top numberOfBits.
            /// Bytes are added only while at most 24 bits are held, so unread bits are never pushed
            /// out. If the bits are still short, GetBits runs and the saved position is then
            /// restored.
            /// </summary>
            public uint PeekBits(int numberOfBits)
            {
                while (SingleBitsAvailableCount < numberOfBits && SingleBitsAvailableCount <= 24 && ByteOffset < Size)
                {
                    CurrentDword = (CurrentDword << 8) | ReadByte();
                    SingleBitsAvailableCount += 8;
                }

                if (SingleBitsAvailableCount < numberOfBits && ByteOffset < Size)
                {
                    var bookmark = GetBookmark();
                    var bits = GetBits(numberOfBits);
                    GoTo(bookmark);
                    return bits << (32 - numberOfBits);
                }

                return CurrentDword << (32 - SingleBitsAvailableCount);
            }
        }

        private class MpegBitstream : StandardBitstream
        {
            public MpegBitstream(byte[] data, int offset, int size)
                : base(data, offset, size)
            {
            }

            /// <summary>
            /// Skips a 3 that follows two or more zero bytes, so 00 00 03 01 yields 00 00 01.
            /// ZeroCount is saved in bookmarks, so restoring a position also restores this
            /// tracking.
            /// </summary>
            protected override byte ReadByte()
            {
                if (ZeroCount >= 2 && Data[ByteOffset] == EmulationPreventionByte)
                {
                    ByteOffset++;
                    ZeroCount = 0;

                    //According to B.1.2 of ITU Rec. H.264, if the last byte is an emulation prevention byte we treat it as 0.
                    if (ByteOffset >= Size)
                        return 0;
                }

                if (Data[ByteOffset] == 0)
                    ZeroCount++;
                else
                    ZeroCount = 0;

                return Data[ByteOffset++];
            }
        }

        public struct RbspBookmark
        {
            public int ByteOffset;
            public int BitOffset;
            public int ZeroCount;
            public uint CurrentDword;
        }
    }
}
