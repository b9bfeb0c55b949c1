// Stand-in for PCLCrypto: random numbers from System.Security.Cryptography.
using System;
using System.Security.Cryptography;

namespace PCLCrypto
{
    /// <summary>
    /// The plugin's buffer interface has more members; only GenerateRandomNumber is kept here.
    /// </summary>
    public interface ICryptographicBuffer
    {
        uint GenerateRandomNumber();
    }

    public static class WinRTCrypto
    {
        public static ICryptographicBuffer CryptographicBuffer { get; } = new RandomBuffer();
    }

    class RandomBuffer : ICryptographicBuffer
    {
        public uint GenerateRandomNumber()
        {
            var bytes = new byte[4];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(bytes);
            return BitConverter.ToUInt32(bytes, 0);
        }
    }
}
