/*
 * Static settings mapping each token version to the file path of its PKCS#11 driver library. Field
 * initializers run first, reading the driver folder from app settings and the version strings; the
 * static constructor then builds one Token per version by concatenating folder and file name. The
 * list is built once per application domain, on first access to the class.
 */
using System.Collections.Generic;
using System.Configuration;

namespace fisca
{
    internal class TokenVersionSettings
    {
        public static List<Token> tokens = new List<Token>();
        /// <summary>
        /// Folder of the drivers (setting TokenDriverFolder), with its trailing separator.
        /// </summary>
        public static string DRIVER_FOLDER = ConfigurationManager.AppSettings["TokenDriverFolder"];
        public static readonly string TOKEN_V1 = TokenVersion.V1.ToString();
        public static readonly string TOKEN_V2 = TokenVersion.V2.ToString();
        public static readonly string TOKEN_V3 = TokenVersion.V3.ToString();
        public const string TOKEN_LIB_NAME_V1 = "fpt-ca.dll";
        public const string TOKEN_LIB_NAME_V2 = "fpt-ca-stx.dll";
        public const string TOKEN_LIB_NAME_V3 = "fptca_v3.dll";
        public const string TOKEN_LIB_NAME_V4 = "fptca_v4.dll";
        /// <summary>
        /// Initializers run before this body in textual order, so DRIVER_FOLDER is already read; if
        /// the setting is absent it is null, and concatenation treats null as empty, leaving a bare
        /// file name such as "fptca_v3.dll" for the normal DLL search.
        /// </summary>
        static TokenVersionSettings()
        {
            tokens.Add(new Token() { ver = TokenVersion.V1, dllName = DRIVER_FOLDER + TOKEN_LIB_NAME_V1 });
            tokens.Add(new Token() { ver = TokenVersion.V2, dllName = DRIVER_FOLDER + TOKEN_LIB_NAME_V2 });
            tokens.Add(new Token() { ver = TokenVersion.V3, dllName = DRIVER_FOLDER + TOKEN_LIB_NAME_V3 });
            tokens.Add(new Token() { ver = TokenVersion.V4, dllName = DRIVER_FOLDER + TOKEN_LIB_NAME_V4 });
        }
    }

    /// <summary>
    /// Pairs a token version with the full path of its driver library.
    /// </summary>
    internal class Token
    {
        public TokenVersion ver { get; set; }
        public string dllName { get; set; }
    }

}
