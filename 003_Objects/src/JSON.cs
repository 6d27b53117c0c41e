using Newtonsoft.Json.Linq;

/// <summary>
/// Reads JSON text into a node that decodes into the game's types.
/// </summary>
public static class JSON
{
    /// <summary>
    /// A parsed JSON value.
    /// </summary>
    public class Node
    {
        private readonly JToken token;

        public Node(JToken token) => this.token = token;

        public T Decode<T>() => token.ToObject<T>();
    }

    public static Node Parse(string text) => new Node(JToken.Parse(text));

    /// <summary>The JSON text as a token (its ToString gives the JSON text back, indented).</summary>
    public static JToken ParseString(string text) => JToken.Parse(text);
}
