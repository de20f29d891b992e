/*
 * Adds string helpers for three jobs: joining a sequence with a separator, reversible symmetric
 * encryption to Base64, and parsing scanner text into scan positions. Encrypt and Decrypt share
 * NewRijndaelManaged, which derives key and IV from a fixed passphrase and the caller's salt, so
 * text decrypts only with the salt it was encrypted with. Decrypt validates its input through
 * IsBase64String first. ToScanPositions splits on | and hands each piece to ToScanPosition. The
 * byte-array helpers take an explicit key and IV and use CBC with zero padding.
 */
namespace GarraTix
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;

    public static class StringExtensions
    {
        /// <summary>
        /// Enumerates once, appending the separator only after checking that another item follows,
        /// so none trails; ", ".Join(new[] { 1, 2, 3 }) gives "1, 2, 3", an empty list gives "",
        /// and a null item adds nothing but keeps its separators.
        /// </summary>
        public static string Join<T>(this string joinWith, IEnumerable<T> list)
        {
            if (list == null) { throw new ArgumentNullException("list"); }
            if (joinWith == null) { throw new ArgumentNullException("joinWith"); }

            var sb = new StringBuilder();
            using (var er = list.GetEnumerator())
            {
                if (!er.MoveNext())
                {
                    return string.Empty;
                }

                while (true)
                {
                    sb.Append(er.Current);
                    if (!er.MoveNext())
                    {
                        break;
                    }
                    sb.Append(joinWith);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Empty as well as null text throws ArgumentNullException; mode and padding are the
        /// RijndaelManaged defaults, since NewRijndaelManaged sets only Key and IV.
        /// </summary>
        public static string Encrypt(this string text, string salt)
        {
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentNullException("text");
            }

            // Same salt gives the same key and IV, so equal text and salt produce equal output.
            RijndaelManaged rj = NewRijndaelManaged(salt);

            // Create a encrytor to perform the stream transform.
            ICryptoTransform encryptor = rj.CreateEncryptor(rj.Key, rj.IV);

            // Create the streams used for encryption.
            MemoryStream msEncrypt = new MemoryStream();
            // The writer must be disposed before ToArray: disposing it closes the CryptoStream,
            // which writes the final padded block; ToArray still works on the closed MemoryStream.
            using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
            {
                using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                {
                    //Write all data to the stream.
                    swEncrypt.Write(text);
                }
            }

            return Convert.ToBase64String(msEncrypt.ToArray());
        }

        /// <summary>
        /// Reverses Encrypt only when given the same salt; null, empty or non-Base64 input throws
        /// before any decryption.
        /// </summary>
        public static string Decrypt(this string cipherText, string salt)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                throw new ArgumentNullException("cipherText");
            }

            if (!IsBase64String(cipherText))
            {
                throw new Exception("The cipherText input parameter is not base64 encoded");
            }

            var text = "";

            RijndaelManaged rj = NewRijndaelManaged(salt);

            // Create a decrytor to perform the stream transform.
            ICryptoTransform decryptor = rj.CreateDecryptor(rj.Key, rj.IV);

            // Create the streams used for decryption.
            using (MemoryStream msDecrypt = new MemoryStream(Convert.FromBase64String(cipherText)))
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                    {
                        // Read the decrypted bytes from the decrypting stream and place them in a string.
                        text = srDecrypt.ReadToEnd();
                    }
                }
            }

            return text;
        }

        /// <summary>
        /// The String must have this format:
        /// [ScanPositionString]|[ScanPositionString]|...|[ScanPositionString]
        /// A ScanPositionString must have this format:
        /// 1. [ProductNumber]
        /// 2. [ProductNumber];[ProductQuantity]
        /// 3. [ProductNumber];[ProductDescription];[ProductQuantity]
        /// </summary>
        public static ScanPositionList ToScanPositions(this string listOfScanPositionString)
        {
            // An empty input returns null rather than an empty list, and a null input throws
            // NullReferenceException on Length.
            ScanPositionList list = null;
            if (listOfScanPositionString.Length > 0)
            {
                list = new ScanPositionList();
                // Every piece is added, nulls included: "A;2||B" yields A with quantity 2, then
                // null for the empty piece, then B with quantity 0.
                foreach (string s in listOfScanPositionString.Split('|'))
                {
                    ScanPosition pos = StringExtensions.ToScanPosition(s);
                    list.Add(pos);
                }
            }
            return list;
        }

        /// <summary>
        /// The string must be formated as follows:
        /// [ProductNumber];[Quantity]
        /// </summary>
        public static ScanPosition ToScanPosition(this string scanPositionString)
        {
            if (scanPositionString == null || scanPositionString.Length <= 0)
            {
                return null;
            }

            // Quantity starts at 0, so a bare number like 4711 yields Quantity 0.
            var sp = new ScanPosition
            {
                Quantity = 0
            };
            
            // Field count picks the layout: 4711;5 gives Number 4711 and Quantity 5, and
            // 4711;Bolt;5 adds Description Bolt; four or more fields return null, and a
            // non-numeric quantity throws FormatException.
            var args = scanPositionString.Split(';');
            if (args.Length == 1)
            {
                sp.Number = args[0];
            }
            else if (args.Length == 2)
            {
                sp.Number = args[0];
                sp.Quantity = Convert.ToInt32(args[1]);
            }
            else if (args.Length == 3)
            {
                sp.Number = args[0];
                sp.Description = args[1];
                sp.Quantity = Convert.ToInt32(args[2]);
            }
            else
            {
                return null;
            }

            return sp;
        }

        #region Private methods

        /// <summary>
        /// Uses CBC with zero padding, so the output length is a multiple of the 16-byte block;
        /// empty text, key or IV throws ArgumentNullException.
        /// </summary>
        static byte[] EncryptStringToBytes(string plainText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (plainText == null || plainText.Length <= 0)
            {
                throw new ArgumentNullException("plainText");
            }
            if (Key == null || Key.Length == 0)
            {
                throw new ArgumentNullException("Key");
            }
            if (IV == null || IV.Length == 0)
            {
                throw new ArgumentNullException("IV");
            }

            byte[] encrypted;

            // Create a RijndaelManaged object
            // with the specified key and IV.
            using (RijndaelManaged rjCsp = new RijndaelManaged())
            {
                rjCsp.Key = Key;
                rjCsp.IV = IV;
                rjCsp.Mode = CipherMode.CBC;
                rjCsp.Padding = PaddingMode.Zeros;

                ICryptoTransform encryptor = rjCsp.CreateEncryptor(rjCsp.Key, rjCsp.IV);

                // Create the streams used for encryption.
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            //Write all data to the stream.
                            swEncrypt.Write(plainText);
                        }
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }

            // Return the encrypted bytes from the memory stream.
            return encrypted;
        }

        /// <summary>
        /// Uses the same mode and padding as EncryptStringToBytes; key and IV must match those used
        /// to encrypt.
        /// </summary>
        static string DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length == 0)
            {
                throw new ArgumentNullException("cipherText");
            }
            if (Key == null || Key.Length == 0)
            {
                throw new ArgumentNullException("Key");
            }
            if (IV == null || IV.Length == 0)
            {
                throw new ArgumentNullException("IV");
            }

            // Declare the string used to hold
            // the decrypted text.
            string plaintext = null;

            // Create a RijndaelManaged object
            // with the specified key and IV.
            using (RijndaelManaged rjCsp = new RijndaelManaged())
            {
                rjCsp.Key = Key;
                rjCsp.IV = IV;
                rjCsp.Mode = CipherMode.CBC;
                rjCsp.Padding = PaddingMode.Zeros;

                ICryptoTransform decryptor = rjCsp.CreateDecryptor(rjCsp.Key, rjCsp.IV);

                // Create the streams used for decryption. 
                using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
            return plaintext;
        }

        /// <summary>
        /// Key and IV come from one Rfc2898DeriveBytes stream: with the default 256-bit key and
        /// 128-bit block, the first 32 bytes become the key and the next 16 the IV, so the two
        /// calls must stay in this order.
        /// </summary>
        private static RijndaelManaged NewRijndaelManaged(string salt)
        {
            if (salt == null)
            {
                throw new ArgumentNullException("salt");
            }

            // ASCII encoding turns non-ASCII characters into ?, and Rfc2898DeriveBytes rejects a
            // salt shorter than eight bytes with ArgumentException.
            byte[] saltBytes = Encoding.ASCII.GetBytes(salt);

            var rfc2898 = new Rfc2898DeriveBytes("<ENCRYPTION_PASSPHRASE>", saltBytes);

            var rj = new RijndaelManaged();
            rj.Key = rfc2898.GetBytes(rj.KeySize / 8);
            rj.IV = rfc2898.GetBytes(rj.BlockSize / 8);
            return rj;
        }

        /// <summary>
        /// Trims only for the check and requires a length that is a multiple of four, made of
        /// letters, digits, + and / followed by up to three =; abcd passes, while abc fails on
        /// length.
        /// </summary>
        private static bool IsBase64String(string base64String)
        {
            base64String = base64String.Trim();
            return (base64String.Length % 4 == 0) &&
                    Regex.IsMatch(base64String, @"^[a-zA-Z0-9\+/]*={0,3}$", RegexOptions.None);
        }

        #endregion
    }
}
