/*
 * Persists an MSAL token cache to a file encrypted with DPAPI for the current Windows user.
 * RegisterTokenCache hooks the before-access callback to decrypt the file into the cache, and the
 * after-access callback to encrypt and save the cache only when it has changed. A shared lock
 * serializes both callbacks.
 */
using Microsoft.Identity.Client;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

internal static class TokenCacheHandlers
{
    /// <summary>
    /// The file name is appended directly to the assembly's full path, with no separator.
    /// </summary>
    public static readonly string CacheFilePath = Assembly.GetExecutingAssembly().Location + "msalcache.bin";
    private static readonly object FileLock = new object();

    public static void ReadTokenCache(TokenCacheNotificationArgs args)
    {
        if (args.HasStateChanged)
        {
            lock (FileLock)
            {
                File.WriteAllBytes(CacheFilePath, ProtectedData.Protect(args.TokenCache.SerializeMsalV3(), null, DataProtectionScope.CurrentUser));
            }
        }
    }

    public static void WriteTokenCache(TokenCacheNotificationArgs args)
    {
        lock (FileLock)
        {
            args.TokenCache.DeserializeMsalV3(File.Exists(CacheFilePath)
                        ? ProtectedData.Unprotect(File.ReadAllBytes(CacheFilePath), null, DataProtectionScope.CurrentUser)
                        : null, false);
        }
    }

    static internal void RegisterTokenCache(ITokenCache tokenCache)
    {
        tokenCache.SetBeforeAccess(WriteTokenCache);
        tokenCache.SetAfterAccess(ReadTokenCache);
    }

}
