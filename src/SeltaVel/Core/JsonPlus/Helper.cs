using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SeltaVel.Core.JsonPlus.Converters;

namespace SeltaVel.Core.JsonPlus
{
    /// <summary>
    /// Reads and writes JSON files with Newtonsoft.Json; enums are written as numbers, and
    /// [Serializable] types by their fields, leaving out [NonSerialized] ones.
    /// </summary>
    public static class Helper
    {
        private static JsonSerializerSettings Settings()
        {
            return new JsonSerializerSettings
            {
                ContractResolver = new DefaultContractResolver {IgnoreSerializableAttribute = false},
                Converters = {new FileInfoConverter()},
            };
        }

        /// <summary>
        /// Throws an ArgumentException naming the file when its text is not valid JSON.
        /// </summary>
        public static T Convert<T>(string path)
        {
            var text = File.ReadAllText(path);
            T result;
            try
            {
                result = JsonConvert.DeserializeObject<T>(text, Settings());
            }
            catch (JsonException e)
            {
                throw new ArgumentException("Not valid JSON in " + path + ": " + e.Message, e);
            }

            if (result == null)
            {
                throw new ArgumentException("No JSON value in " + path);
            }

            return result;
        }

        public static void Write(string path, object obj)
        {
            Write(path, obj, TypeNameHandling.None, Formatting.Indented, PreserveReferencesHandling.None, DefaultValueHandling.Include);
        }

        /// <summary>
        /// Creates the file's folder when it is missing.
        /// </summary>
        public static void Write(string path, object obj, TypeNameHandling typeNameHandling, Formatting formatting, PreserveReferencesHandling preserveReferencesHandling, DefaultValueHandling defaultValueHandling)
        {
            var settings = Settings();
            settings.TypeNameHandling = typeNameHandling;
            settings.Formatting = formatting;
            settings.PreserveReferencesHandling = preserveReferencesHandling;
            settings.DefaultValueHandling = defaultValueHandling;

            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonConvert.SerializeObject(obj, settings));
        }
    }
}
