/*
 * Writes primitive values and strings in sequence into a byte buffer that the caller supplies,
 * using the same BitConverter and UTF-8 layouts that PacketDecoder reads. Reset binds the buffer
 * and a start offset, and it must run before any packing. Each Pack writes at Offset and advances
 * EncodedBytes. Numeric overloads convert through BitConverter.GetBytes in native byte order and
 * then pass the bytes to Pack(byte[]), which checks the capacity.
 */
using System;
using System.Text;

namespace Networking
{
	public class PacketEncoder
	{
		#region members

		int _offset;

		#endregion


		#region properties

		public int EncodedBytes { get; private set; }
		public int Offset { get { return _offset + EncodedBytes; } }

		/// <summary>
		/// Holds the buffer being filled; the encoded bytes lie between the start offset and
		/// Offset.
		/// </summary>
		public byte[] Raw { get; private set; }

		#endregion


		#region methods

		public void Reset(byte[] buffer, int offset)
		{
			if (buffer == null)
				throw new System.ArgumentNullException("buffer", "Buffer can't be null");
			if (offset < 0 || offset >= buffer.Length)
				throw new System.ArgumentOutOfRangeException("offset", "Invalid offset value.");

			Raw = buffer;
			_offset = offset;
			EncodedBytes = 0;
		}

		public void Pack(byte data)
		{
			Raw[_offset + EncodedBytes++] = data;
		}

		public void Pack(short data)
		{
			Pack(System.BitConverter.GetBytes(data));
		}

		public void Pack(ushort data)
		{
			Pack(System.BitConverter.GetBytes(data));
		}

		public void Pack(int data)
		{
			Pack(System.BitConverter.GetBytes(data));
		}

		public void Pack(uint data)
		{
			Pack(System.BitConverter.GetBytes(data));
		}

		public void Pack(long data)
		{
			Pack(System.BitConverter.GetBytes(data));
		}

		public void Pack(ulong data)
		{
			Pack(System.BitConverter.GetBytes(data));
		}

		public void Pack(float data)
		{
			Pack(System.BitConverter.GetBytes(data));
		}

		public void Pack(double data)
		{
			Pack(System.BitConverter.GetBytes(data));
		}

		public void PackCStyleString(string data, bool bAddNull = true)
		{
			if (data == null)
				throw new System.ArgumentNullException("data", "Data can't be null.");
			var bytes = System.Text.Encoding.UTF8.GetBytes(data);
			// Empty strings skip Pack(byte[]) because it rejects a zero size, so only the
			// terminator is written.
			if (bytes.Length > 0) Pack(bytes);
			if (bAddNull) Pack((byte)'\0');
		}

		public void PackFixedSizeString(string data, int size)
		{
			if (data == null)
				throw new System.ArgumentNullException("data", "Data can't be null.");
			if (size <= 0)
				throw new System.ArgumentOutOfRangeException("size", "Size must be greater than zero.");
			var bytes = System.Text.Encoding.UTF8.GetBytes(data);
			// Shorter strings are zero-padded to exactly size bytes, so "hi" with size 5 writes 2
			// bytes plus 3 zeros; longer strings are cut to their first size bytes.
			if (bytes.Length < size)
			{
				if (bytes.Length > 0)
					Pack(bytes);
				System.Array.Clear(Raw, _offset + EncodedBytes, size - bytes.Length);
				EncodedBytes += size - bytes.Length;
				return;
			}
			Pack(bytes, size);
		}

		public void Pack(byte[] data, int size = -1)
		{
			if (data == null)
				throw new System.ArgumentNullException("data", "Data can't be null.");
			// The default of -1 means the whole array; otherwise only the first size bytes of data
			// are copied.
			if (size == -1) size = data.Length;
			if (size <= 0)
				throw new System.ArgumentOutOfRangeException("size", "Size must be larger than 0.");
			if (size > data.Length)
				throw new System.ArgumentOutOfRangeException("size", "Source byte array is too small.");
			if (_offset + EncodedBytes + size > Raw.Length)
				throw new System.ArgumentException("Buffer capacity insufficient for packing.", "size");

			System.Buffer.BlockCopy(data, 0, Raw, _offset + EncodedBytes, size);
			EncodedBytes += size;
		}

		#endregion
	}
}
