/*
 * Checks the Helpers functions that work without a token, each against fixed expected values, so
 * they run without the shared fixture.
 */
using System.Linq;
using System.Security.Cryptography;
using Net.Pkcs11Interop.Common;
using Xunit;

namespace fisca.Tests
{
    /// <summary>
    /// The rules of Helpers that need no token: DigestInfo, PKCS#11 error messages and passcodes.
    /// </summary>
    public class HelpersTests
    {
        [Fact]
        public void CreateDigestInfo_WrapsSha256HashInDer()
        {
            byte[] hash = SHA256.Create().ComputeHash(new byte[] { 1, 2, 3 });
            byte[] digestInfo = Helpers.CreateDigestInfo(hash, "2.16.840.1.101.3.4.2.1");
            // The result must be this fixed 19-byte prefix followed by the 32 hash bytes, 51 bytes
            // in all.
            byte[] prefix = { 0x30, 0x31, 0x30, 0x0d, 0x06, 0x09, 0x60, 0x86, 0x48, 0x01, 0x65, 0x03, 0x04, 0x02, 0x01, 0x05, 0x00, 0x04, 0x20 };
            Assert.Equal(prefix.Concat(hash).ToArray(), digestInfo);
        }

        [Fact]
        public void ConvertPkcs11Exception_MapsKnownCodesAndFallsBack()
        {
            Assert.Equal("Mã PIN không chính xác", Helpers.ConvertPkcs11Exception(new Pkcs11Exception("C_Login", CKR.CKR_PIN_INCORRECT)));
            Assert.Equal("Thiết bị không hỗ trợ FUNCTION : C_WaitForSlotEvent", Helpers.ConvertPkcs11Exception(new Pkcs11Exception("C_WaitForSlotEvent", CKR.CKR_FUNCTION_NOT_SUPPORTED)));
            // A code with no message of its own falls back to a generic text naming the function
            // and the CKR name; null gives an empty string.
            Assert.Equal("Lỗi không xác định : C_InitPIN : CKR_PIN_LEN_RANGE", Helpers.ConvertPkcs11Exception(new Pkcs11Exception("C_InitPIN", CKR.CKR_PIN_LEN_RANGE)));
            Assert.Equal("", Helpers.ConvertPkcs11Exception(null));
        }

        [Fact]
        public void RandomPasscode_GivesDigitsOfTheLengthAsked()
        {
            string code = Helpers.randomPasscode(12);
            Assert.Equal(12, code.Length);
            Assert.True(code.All(char.IsDigit));
            // Zero length gives an empty string rather than an error.
            Assert.Equal("", Helpers.randomPasscode(0));
        }
    }
}
