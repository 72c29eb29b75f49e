using System;
using System.IO;
using Newtonsoft.Json;

namespace SeltaVel.Core.JsonPlus.Converters
{
    /// <summary>
    /// Writes a FileInfo as its full path and reads it back.
    /// </summary>
    public class FileInfoConverter : JsonConverter<FileInfo>
    {
        public override void WriteJson(JsonWriter writer, FileInfo value, JsonSerializer serializer)
        {
            writer.WriteValue(value.FullName);
        }

        public override FileInfo ReadJson(JsonReader reader, Type objectType, FileInfo existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            return reader.Value is string path ? new FileInfo(path) : null;
        }
    }
}
