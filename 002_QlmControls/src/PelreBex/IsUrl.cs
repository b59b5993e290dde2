/*
 * Parses a semicolon-separated string of address entries into IsUrl records that hold a host, a
 * port and a protocol. An entry without '=' is read as host[:port] and applies to every protocol.
 * An entry with '=' splits into a scheme name, matched case-insensitively to pick a Protocol, and
 * a value that is read either through Uri or by splitting at the first colon. Any exception is
 * logged and the partly filled array is returned.
 */
using System;

namespace PelreBex
{
   public class IsUrl
   {
      private const string ModuleName = "IsUrl";
      public enum Protocol
      {
         Http = 0,
         Https = 1,
         Ftp = 2,
         Gopher = 3,
         Socks = 4,
         All = 5
      }
      public string strAddress;
      public string strPort;
      public Protocol eProtocol;
      /// <summary>
      /// Returns null for null or empty input, and otherwise one slot per non-empty part, left null
      /// if parsing stops early; for example "proxy:8080" gives strAddress "proxy", strPort "8080"
      /// and eProtocol All.
      /// </summary>
      public static IsUrl[] ParseValue(string strValue)
      {
         if (string.IsNullOrEmpty(strValue))
         {
            return null;
         }
         char[] separators = new char[] { ';' };
         string[] parts = strValue.Split(separators, StringSplitOptions.RemoveEmptyEntries);
         IsUrl[] urls = new IsUrl[parts.Length];
         try
         {
            for (int i = 0; i < parts.Length; i++)
            {
               string part = parts[i];
               string port = string.Empty;
               if (part.Length == 0)
               {
                  continue;
               }
               IsUrl url = new IsUrl();
               int pos = part.IndexOf('=');
               if (pos == -1)
               {
                  // Splits at the first colon; without a colon the port stays an empty string.
                  if ((pos = part.IndexOf(':')) != -1)
                  {
                     port = part.Substring(pos + 1);
                     part = part.Substring(0, pos);
                  }
                  url.eProtocol = Protocol.All;
                  url.strAddress = part;
                  url.strPort = port;
               }
               else
               {
                  // Only the first '=' divides the scheme from the value, so any later '='
                  // characters stay in the value.
                  string value = part.Substring(pos + 1, part.Length - pos - 1);
                  string scheme = part.Substring(0, pos);
                  if (value.IndexOf(StringResolver.GetString(36510)) != -1)
                  {
                     // A malformed value makes Uri throw, which ends the loop through the catch
                     // below.
                     Uri uri = new Uri(value);
                     url.strAddress = uri.Host;
                     url.strPort = uri.Port.ToString();
                  }
                  else if ((pos = value.IndexOf(':')) != -1)
                  {
                     url.strAddress = value.Substring(0, pos);
                     url.strPort = value.Substring(pos + 1);
                  }
                  else
                  {
                     // Here strPort is left null, unlike the empty string set when the entry has
                     // no '='.
                     url.strAddress = value;
                  }
                  if (string.Compare(scheme, StringResolver.GetString(32938), true) == 0)
                  {
                     url.eProtocol = Protocol.Http;
                  }
                  else if (string.Compare(scheme, StringResolver.GetString(32929), true) == 0)
                  {
                     url.eProtocol = Protocol.Https;
                  }
                  else if (string.Compare(scheme, StringResolver.GetString(32915), true) == 0)
                  {
                     url.eProtocol = Protocol.Ftp;
                  }
                  else if (string.Compare(scheme, StringResolver.GetString(32962), true) == 0)
                  {
                     url.eProtocol = Protocol.Gopher;
                  }
                  else if (string.Compare(scheme, StringResolver.GetString(33083), true) == 0)
                  {
                     url.eProtocol = Protocol.Socks;
                  }
                  else
                  {
                     // Unrecognised scheme names fall back to All.
                     url.eProtocol = Protocol.All;
                  }
               }
               urls[i] = url;
            }
         }
         catch (Exception ex)
         {
            ExceptionLogger.Log(ex, 5, StringResolver.GetString(33090));
         }
         return urls;
      }
   }
}
