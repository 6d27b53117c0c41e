/// <summary>
/// Stand-in for the obfuscator's string decryptor: nothing is decoded, a string is handed back as given.
/// </summary>
public static class StringDecryptor<T>
{
	public static string Decrypt(string _value) => _value;
}
