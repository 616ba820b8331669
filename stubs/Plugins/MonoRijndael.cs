// Stand-in for Mono's RijndaelManaged (the phone's runtime under Xamarin, not this host's): Rijndael with 128-, 192- or 256-bit
// blocks, where .NET's RijndaelManaged is AES and refuses any block but 128 bits. CBC with PKCS7 padding, on BouncyCastle's RijndaelEngine.
using System;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

namespace Mono.Security.Cryptography
{
#pragma warning disable SYSLIB0022   // Rijndael: its legal block sizes (128 to 256 bits) are the ones Mono's class takes
    public sealed class RijndaelManaged : Rijndael
#pragma warning restore SYSLIB0022
    {
        public override void GenerateKey() => KeyValue = RandomNumberGenerator.GetBytes(KeySizeValue / 8);
        public override void GenerateIV() => IVValue = RandomNumberGenerator.GetBytes(BlockSizeValue / 8);
        public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV) => new Transform(true, rgbKey, rgbIV, this);
        public override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV) => new Transform(false, rgbKey, rgbIV, this);

        sealed class Transform : ICryptoTransform
        {
            readonly IBufferedCipher cipher;

            public Transform(bool encrypt, byte[] key, byte[] iv, SymmetricAlgorithm algorithm)
            {
                // This stub accepts only CBC with PKCS7 padding and throws for anything else,
                // while Mono's RijndaelManaged also works with other modes, such as ECB, and other
                // paddings, such as None or Zeros.
                if (algorithm.Mode != CipherMode.CBC || algorithm.Padding != PaddingMode.PKCS7) throw new NotSupportedException("only CBC with PKCS7 padding");
                cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new RijndaelEngine(algorithm.BlockSize)), new Pkcs7Padding());
                cipher.Init(encrypt, new ParametersWithIV(new KeyParameter(key), iv));
                InputBlockSize = OutputBlockSize = algorithm.BlockSize / 8;
            }

            public int InputBlockSize { get; }
            public int OutputBlockSize { get; }
            public bool CanTransformMultipleBlocks => false;
            public bool CanReuseTransform => false;
            public int TransformBlock(byte[] input, int offset, int count, byte[] output, int outputOffset) => cipher.ProcessBytes(input, offset, count, output, outputOffset);
            public byte[] TransformFinalBlock(byte[] input, int offset, int count) => cipher.DoFinal(input, offset, count);
            public void Dispose() { }
        }
    }
}
