// Stand-in for the project's hidden-string decoder. It decodes nothing: it returns the lower-case hex
// digits of the encoded bytes, so the same literal always gives the same opaque token.
using System;

public static class StringDecoder
{
    public static string Decode(byte[] data, byte[] key)
    {
        return Convert.ToHexString(data).ToLowerInvariant();
    }
}
