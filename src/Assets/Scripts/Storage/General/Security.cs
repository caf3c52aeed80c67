using System.Security.Cryptography;
using System.Text;

namespace Assets.Storage.General
{
    public class Security
    {
        // Lower-case hex MD5 of the UTF-8 text.
        public static string GetMd5Hash(string input)
        {
            return ToHex(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        }

        // Lower-case hex HMAC-SHA1 of the UTF-8 text under the key.
        public static string GetHMACSHA1(string key, string input)
        {
            return ToHex(HMACSHA1.HashData(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(input)));
        }

        static string ToHex(byte[] hash)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
