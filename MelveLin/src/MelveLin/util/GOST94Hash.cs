using Org.BouncyCastle.Crypto.Digests;

namespace MelveLin.util
{
    /// <summary>
    /// Хэш по ГОСТ Р 34.11-94 (через BouncyCastle, параметры CryptoPro), которым подписываются документы СФ
    /// </summary>
    public static class GOST94Hash
    {
        public static byte[] CalcGOST94(byte[] data)
        {
            Gost3411Digest digest = new Gost3411Digest();
            digest.BlockUpdate(data, 0, data.Length);
            byte[] hash = new byte[digest.GetDigestSize()];
            digest.DoFinal(hash, 0);
            return hash;
        }
    }
}
