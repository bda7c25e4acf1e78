/*
 * Turns a save header and game data into one byte array and back. Write puts
 * GameConfig.GameDataHeader, the header and the data one after another into a growing buffer.
 * ReadHeader and ReadData each start by checking that leading string with ReadTag. ReadHeader
 * stops after the header, so a save list can show it without decoding the data, while ReadData
 * skips the header value to reach the data. Both return null when the tag is absent or differs.
 */
using MessagePack;

namespace Fenratro.Data
{
    /// <summary>
    /// The layout of a save file: GameConfig.GameDataHeader, then the slot's header, then the game
    /// data, each a MessagePack value written with FenratroResolver. A file whose first value is
    /// another header string is not read.
    /// </summary>
    public static class SaveFile
    {
        /// <summary>
        /// One options object is shared by all calls, so every value is written and read with the
        /// same resolver.
        /// </summary>
        private static readonly MessagePackSerializerOptions options =
            MessagePackSerializerOptions.Standard.WithResolver(FenratroResolver.Instance);

        public static byte[] Write(PathOfWuxiaSaveHeader header, GameData data)
        {
            var buffer = new System.Buffers.ArrayBufferWriter<byte>();
            var writer = new MessagePackWriter(buffer);
            writer.Write(GameConfig.GameDataHeader);
            MessagePackSerializer.Serialize(ref writer, header, options);
            MessagePackSerializer.Serialize(ref writer, data, options);
            writer.Flush();
            return buffer.WrittenSpan.ToArray();
        }

        public static PathOfWuxiaSaveHeader ReadHeader(byte[] bytes)
        {
            var reader = new MessagePackReader(bytes);
            if (!ReadTag(ref reader))
                return null;
            return MessagePackSerializer.Deserialize<PathOfWuxiaSaveHeader>(ref reader, options);
        }

        public static GameData ReadData(byte[] bytes)
        {
            var reader = new MessagePackReader(bytes);
            if (!ReadTag(ref reader))
                return null;
            reader.Skip();
            return MessagePackSerializer.Deserialize<GameData>(ref reader, options);
        }

        private static bool ReadTag(ref MessagePackReader reader)
        {
            // An empty array, or one that starts with something other than a string, gives false
            // without logging; only a string that differs is logged as another version.
            if (reader.End || reader.NextMessagePackType != MessagePackType.String)
                return false;
            if (reader.ReadString() == GameConfig.GameDataHeader)
                return true;
            Logger.Log("Save file of another version", Logger.LogLevel.ERROR);
            return false;
        }
    }
}
