using System.Collections.Generic;

namespace fisca
{
    /// <summary>
    /// Maps each token version to its PKCS#11 driver path. The static constructor fills the list
    /// once, before first use.
    /// </summary>
    internal class TokenVersionSettings
    {
        public static List<Token> tokens = new List<Token>();
        static TokenVersionSettings()
        {
            tokens.Add(new Token() { ver = TokenVersion.V1, dllName = @"C:\Windows\System32\fpt-ca.dll" });
            tokens.Add(new Token() { ver = TokenVersion.V2, dllName = @"C:\Windows\System32\fpt-ca-stx.dll" });
            tokens.Add(new Token() { ver = TokenVersion.V3, dllName = @"C:\Windows\System32\fptca_v3.dll" });
            tokens.Add(new Token() { ver = TokenVersion.V4, dllName = @"C:\Windows\System32\fptca_v4.dll" });
        }
    }

    /// <summary>
    /// One version and driver-path pair.
    /// </summary>
    internal class Token
    {
        public TokenVersion ver { get; set; }
        public string dllName { get; set; }
    }

}
