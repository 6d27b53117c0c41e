using System;
using System.Text.RegularExpressions;

namespace Objects
{
    /// <summary>
    /// Reads colour codes embedded in a name in one written form ("{0}" is the six-digit hex colour)
    /// and writes them in another resolver's form.
    /// </summary>
    public class EmbeddedColorCodeResolver
    {
        private readonly string codeFormat;

        public EmbeddedColorCodeResolver(string _codeFormat) => codeFormat = _codeFormat;

        /// <summary>The rich-text form, &lt;color=#RRGGBB&gt;.</summary>
        [Obsolete("Build the resolver for the form the text is written in.")]
        public static EmbeddedColorCodeResolver CreateDefault() => new EmbeddedColorCodeResolver("<color=#{0}>");

        public string Convert(EmbeddedColorCodeResolver _target, string _text)
        {
            if (string.IsNullOrEmpty(_text) || _target.codeFormat == codeFormat) return _text;
            string[] _parts = Regex.Escape(codeFormat).Split(new[] { "\\{0}", "\\{0\\}" }, StringSplitOptions.None);
            string _pattern = string.Join("([0-9A-Fa-f]{6})", _parts);
            return Regex.Replace(_text, _pattern, m => string.Format(_target.codeFormat, m.Groups[1].Value));
        }
    }
}
