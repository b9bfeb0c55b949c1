// Stand-in for IXRINEXAppWebApis.PaymentConfirm.Crypto, the payment gateway's encryption of the
// payment page's input. The key is made for the process: the card gateway that would decrypt it
// is not rebuilt.
using System;
using System.Security.Cryptography;
using System.Text;

namespace IXRINEXAppWebApis.PaymentConfirm
{
    public static class Crypto
    {
        static readonly Aes aes = Aes.Create();

        public static string base64Encode(string data)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
        }

        public static string SymmetricEncrypt(string data)
        {
            lock (aes)
            {
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                {
                    var plain = Encoding.UTF8.GetBytes(data);
                    var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    var output = new byte[aes.IV.Length + cipher.Length];
                    Buffer.BlockCopy(aes.IV, 0, output, 0, aes.IV.Length);
                    Buffer.BlockCopy(cipher, 0, output, aes.IV.Length, cipher.Length);
                    return Convert.ToBase64String(output);
                }
            }
        }
    }
}
