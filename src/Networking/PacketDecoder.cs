/*
 * Reads primitive values, byte arrays and strings in sequence from a byte buffer that the caller
 * supplies. Reset binds the buffer and a start offset, and it must run before any Unpack call.
 * Each Unpack checks bounds through InspectRaw, reads at Offset and advances DecodedBytes by the
 * number of bytes consumed. Multi-byte numbers go through BitConverter, so they follow the
 * machine's native byte order.
 */
namespace Networking
{
	public class PacketDecoder
	{
		#region members

		byte[] _buffer;
		int _originalOffset;

		#endregion


		#region properties

		/// <summary>
		/// Counts the bytes consumed since the last Reset, while Offset is the absolute read
		/// position; for example, a start offset of 4 followed by one int read gives Offset 8.
		/// </summary>
		public int DecodedBytes { get; private set; }
		public int Offset { get { return _originalOffset + DecodedBytes; } }

		#endregion


		#region methods

		public void Reset(byte[] buffer, int offset)
		{
			if (buffer == null)
				throw new System.ArgumentNullException("buffer", "Buffer can't be null");
			// The start offset must index an existing byte, so an empty buffer is always rejected.
			if (offset < 0 || offset >= buffer.Length)
				throw new System.ArgumentOutOfRangeException("offset", "Invalid offset value.");

			_buffer = buffer;
			_originalOffset = offset;
			DecodedBytes = 0;
		}

		public byte UnpackByte()
		{
			InspectRaw(1);
			return _buffer[_originalOffset + DecodedBytes++];
		}

		public sbyte UnpackSbyte()
		{
			InspectRaw(1);
			return (sbyte)_buffer[_originalOffset + DecodedBytes++];
		}

		public short UnpackShort()
		{
			InspectRaw(2);
			var result = System.BitConverter.ToInt16(_buffer, Offset);
			DecodedBytes += 2;
			return result;
		}

		public ushort UnpackUShort()
		{
			InspectRaw(2);
			var result = System.BitConverter.ToUInt16(_buffer, Offset);
			DecodedBytes += 2;
			return result;
		}

		public int UnpackInt()
		{
			InspectRaw(4);
			var result = System.BitConverter.ToInt32(_buffer, Offset);
			DecodedBytes += 4;
			return result;
		}

		public uint UnpackUInt()
		{
			InspectRaw(4);
			var result = System.BitConverter.ToUInt32(_buffer, Offset);
			DecodedBytes += 4;
			return result;
		}

		public long UnpackInt64()
		{
			InspectRaw(8);
			var result = System.BitConverter.ToInt64(_buffer, Offset);
			DecodedBytes += 8;
			return result;
		}

		public ulong UnpackUInt64()
		{
			InspectRaw(8);
			var result = System.BitConverter.ToUInt64(_buffer, Offset);
			DecodedBytes += 8;
			return result;
		}

		public float UnpackFloat()
		{
			InspectRaw(4);
			var result = System.BitConverter.ToSingle(_buffer, Offset);
			DecodedBytes += 4;
			return result;
		}

		public double UnpackDouble()
		{
			InspectRaw(8);
			var result = System.BitConverter.ToDouble(_buffer, Offset);
			DecodedBytes += 8;
			return result;
		}

		public byte[] UnpackByteArray(int size)
		{
			InspectRaw(size);
			var result = new byte[size];
			// The overload that does the copy checks the bounds again.
			UnpackByteArray(size, result);
			return result;
		}

		public void UnpackByteArray(int size, byte[] target)
		{
			InspectRaw(size);
			if (target == null)
				throw new System.ArgumentOutOfRangeException("target", "Invalid target buffer.");
			System.Buffer.BlockCopy(_buffer, Offset, target, 0, size);
			DecodedBytes += size;
		}

		public string UnpackString(int size, bool bTrim = true)
		{
			InspectRaw(size);
			var result = System.Text.Encoding.UTF8.GetString(_buffer, Offset, size);
			DecodedBytes += size;
			// Trimming happens after all size bytes are consumed, so the advance does not depend
			// on how much is removed.
			if (bTrim) result = Utils.Trim(result);
			return result;
		}

		public string UnpackCStyleString(int maxLength)
		{
			InspectRaw(1);
			int pos = Offset;
			// Scans at most maxLength bytes for a zero terminator; for example, the bytes
			// 'a','b',0 with maxLength 10 stop at pos = Offset + 2, decode "ab" and advance by 3.
			for (; pos < Offset + maxLength; pos++)
			{
				if (_buffer[pos] == '\0')
					break;
			}

			var result = string.Empty;
			int cnt = pos - Offset;
			if (cnt > 0 )
			{
				result = System.Text.Encoding.UTF8.GetString(_buffer, Offset, cnt);
				DecodedBytes += cnt;
			}
			// One more byte is always consumed for the terminator, even when none was found within
			// maxLength.
			DecodedBytes += 1;
			return result;
		}

		void InspectRaw(int size)
		{
			if (_buffer == null)
				throw new System.ArgumentNullException("_buffer");
			// Rejects any read once the position has reached the end of the buffer, and this check
			// runs before the size checks.
			if (Offset >= _buffer.Length)
				throw new System.ArgumentOutOfRangeException("_offset");
			if (size <= 0)
				throw new System.ArgumentOutOfRangeException("size", "Decode size must be larger than 0.");
			if (Offset + size > _buffer.Length)
				throw new System.ArgumentOutOfRangeException("size", "Raw buffer capacity insufficient for decoding.");
		}

		#endregion
	}
}
