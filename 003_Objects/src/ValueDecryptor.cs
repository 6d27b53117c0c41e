/// <summary>
/// Stand-in for the obfuscator's value decryptor: nothing is decoded, a value is handed back as given.
/// </summary>
public static class ValueDecryptor<T>
{
	public static string Decrypt(string _value) => _value;
}
