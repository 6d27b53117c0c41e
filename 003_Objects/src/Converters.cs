using System;
using System.Text;
using Newtonsoft.Json;

/// <summary>Data conversions the game's services share.</summary>
public static class Converters
{
    public static class DynamicConverter
    {
        /// <summary>Reads data (JSON text) from a source into the type asked for.</summary>
        public static TOut ConvertData<TIn, TOut>(string source, TIn data) =>
            JsonConvert.DeserializeObject<TOut>(data is string text ? text : JsonConvert.SerializeObject(data));

        /// <summary>Text as Base64 of its UTF-8 bytes, safe to pass in a link.</summary>
        public static string Encode(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }
}
