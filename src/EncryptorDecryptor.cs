using System.Text;

/// <summary>
/// Save file encoding: each char XOR the key's char at that place, so one call encodes and the same
/// call decodes.
/// </summary>
public static class EncryptorDecryptor
{
    // ASCII only: a char stays in its block of 128, so surrogate pairs stay valid UTF-16.
    const string key = "DungeonSave#7Q";

    public static string EncryptDecrypt(string data)
    {
        var sb = new StringBuilder(data.Length);
        for (int i = 0; i < data.Length; i++)
        {
            sb.Append((char)(data[i] ^ key[i % key.Length]));
        }
        return sb.ToString();
    }
}
