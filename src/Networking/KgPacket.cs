using System;

namespace Networking
{
    /// <summary>
    /// Base class of protocol.
    /// </summary>
    public abstract class Protocol : IPoolObjectInterface
    {
        /// <summary>
        /// Parse protocol packet into the protocol object.
        /// </summary>
        /// <typeparam name="T">Type of protocol.</typeparam>
        /// <param name="buffer">Buffer.</param>
        /// <param name="offset">Offset.</param>
        /// <returns>Parsed protocol.</returns>
        public static T Parse<T>(byte[] buffer, int offset)
            where T : Protocol, new()
        {
            // We should notice that pooled object may not be a new object.
            var result = CSPool<T>.GetInstance().Spawn();
            result.Deserialize(buffer, offset);
            return result;
        }

        /// <summary>
        /// End this parse.
        /// </summary>
        /// <typeparam name="T">Type of the protocol.</typeparam>
        /// <param name="proto">Protocol object.</param>
        public static void EndParse<T>(T proto)
            where T : Protocol, new()
        {
            CSPool<T>.GetInstance().Despawn(proto);
        }

        /// <summary>
        /// Item quality tiers that the server and the client agree on.
        /// </summary>
        public static class ItemQuality
        {
            /// <summary>The white-gold tier: the first gold quality.</summary>
            public const PropQuality WHITE_GOLD = PropQuality.Gold1;
        }

        public void ClearAllData()
        {
        }

        public void Destroy()
        {
        }

        /// <summary>
        /// Serialize this protocol into packet.
        /// </summary>
        /// <param name="buffer">Buffer to encode.</param>
        /// <param name="offset">Offset of data storage.</param>
        /// <returns>Encoded size in bytes.</returns>
        public int Serialize(byte[] buffer, int offset)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer", "Buffer can't be null");
            }

            if (offset < 0 || offset >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException(
                    "offset",
                    "Invalid offset value.");
            }

            this._encoder.Reset(buffer, offset);
            Encode(this._encoder);
            OnEncoded(this._encoder);
            return this._encoder.EncodedBytes;
        }

        /// <summary>
        /// Deserialize the packet and store it to the object.
        /// </summary>
        /// <param name="buffer">Buffer to decode.</param>
        /// <param name="offset">Offset of data storage.</param>
        /// <returns>Decoded size in bytes.</returns>
        public int Deserialize(byte[] buffer, int offset)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer", "Buffer can't be null");
            }

            if (offset < 0 || offset >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException(
                    "offset",
                    "Invalid offset value.");
            }

            this._decoder.Reset(buffer, offset);
            Decode(this._decoder);
            OnDecoded(this._decoder);
            return this._decoder.DecodedBytes;
        }

        /// <summary>
        /// Encode this protocol into the bytes.
        /// </summary>
        /// <param name="pe">PacketEncoder.</param>
        protected abstract void Encode(PacketEncoder pe);

        /// <summary>
        /// Decode this protocol from the bytes data.
        /// </summary>
        /// <param name="pd">PacketDecoder.</param>
        protected abstract void Decode(PacketDecoder pd);

        protected virtual void OnEncoded(PacketEncoder pe)
        {
        }

        protected virtual void OnDecoded(PacketDecoder pd)
        {
        }

        protected Protocol()
        {
            this._encoder = new PacketEncoder();
            this._decoder = new PacketDecoder();
        }

        private readonly PacketDecoder _decoder;
        private readonly PacketEncoder _encoder;
    }

    /// <summary>
    /// Class KgProtocol
    /// </summary>
    public class KgProtocol : Protocol
    {
        /// <summary>
        /// Gets or sets the type of the protocol.
        /// </summary>
        /// <value>The type of the protocol.</value>
        public byte ProtocolType { get; set; }

        /// <summary>
        /// Gets the size of the head.
        /// </summary>
        /// <returns>System.Int32.</returns>
        public virtual int GetHeadSize()
        {
            return sizeof(byte);
        }

        /// <summary>
        /// Encode
        /// </summary>
        /// <param name="pe"></param>
        protected override void Encode(PacketEncoder pe)
        {
            pe.Pack(ProtocolType);
        }

        /// <summary>
        /// Decode
        /// </summary>
        /// <param name="pd"></param>
        protected override void Decode(PacketDecoder pd)
        {
            ProtocolType = pd.UnpackByte();
        }
    }
}
