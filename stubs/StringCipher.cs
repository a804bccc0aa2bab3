// Stand-in for the maker's StringCipher, which decodes strings the game stores hidden. The person
// this is built for forbids a working decoder of the code's hidden strings, so this decodes nothing:
// Decrypt hands the text back as it is.
public static partial class StringCipher
{
    public static string Decrypt(string cipherText)
    {
        return cipherText;
    }
}
