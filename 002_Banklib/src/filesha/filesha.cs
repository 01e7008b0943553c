/*
 * Reads a file as a stream, hashes its contents with SHA-256 and returns the digest as lowercase
 * hex text.
 */
using System.IO;
using System.Security.Cryptography;

namespace filesha
{
    public static class filesha
    {
        public  static string GetHashSha256(string filename)
        {
            SHA256 sha256Hash = SHA256.Create();
            using (FileStream stream = File.OpenRead(filename))
            {
                return MyBytesToString(sha256Hash.ComputeHash(stream));
            }
 
        }

        private static string MyBytesToString(byte[] bytes)
        {
            string s = "";
            // Each byte becomes two lowercase hex digits, so 0x0A gives "0a" and a 32-byte digest
            // gives 64 characters.
            foreach (var b in bytes) s += b.ToString("x2");
            return s;
        }
  }
}
