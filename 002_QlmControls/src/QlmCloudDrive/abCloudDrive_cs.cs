namespace QlmCloudDrive
{
    // The cloud drive's hidden literals. The texts are hidden: each call returns its first argument unchanged,
    // never the text itself.
    internal static class abCloudDrive_cs
    {
        public static string QCDST(string cipher, string key)
        {
            return cipher;
        }
    }
}
