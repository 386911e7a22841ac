/*
 * Picks an integer between min and max from cryptographic random bytes.
 */
using System;
using System.Security.Cryptography;

namespace Pelrevel.Utils.Maths
{
    public static class RandomNumbers
    {
        private static readonly RNGCryptoServiceProvider RngCryptoService = new RNGCryptoServiceProvider();

        public static int GenerateRandomInt(int min, int max)
        {
            uint scale = uint.MaxValue;
            // Redraws when the four bytes give uint.MaxValue, keeping the ratio below strictly
            // under 1; for non-negative min below max, the result runs from min to max - 1.
            while (scale == uint.MaxValue)
            {
                byte[] four_bytes = new byte[4];

                RngCryptoService.GetBytes(four_bytes);
   
                scale = BitConverter.ToUInt32(four_bytes, 0);
            }
 
            // Scales the draw into the range and truncates; min 0, max 37 and a ratio of 0.5 give
            // 18.5, returned as 18.
            return (int)(min + (max - min) * (scale / (double)uint.MaxValue));
        }
    }
}
