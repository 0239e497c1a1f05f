using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Xunit;

namespace fisca.Tests
{
    /// <summary>
    /// Jobs 10, 6 and 11: certificates loaded onto the token online and offline, and removed.
    /// </summary>
    [Collection("stand-ins")]
    public class CertificateTests
    {
        private readonly StandIns standIns;

        public CertificateTests(StandIns standIns)
        {
            this.standIns = standIns;
        }

        [Fact]
        public void IssuedPkcs12_IsImportedListedAndFoundBySerial()
        {
            X509Certificate2 cert = standIns.ImportIssued("0100000002", "test@2");

            Assert.Contains(TokenHeper.getListCerificate(standIns.Session, out string err), c => c.Thumbprint == cert.Thumbprint);
            X509Certificate2 found = Helpers.getCerificateBySN(standIns.Session, cert.SerialNumber, out byte[] id, out string label);
            Assert.Equal(cert.Thumbprint, found.Thumbprint);
            Assert.Equal(20, id.Length);
            Assert.Equal(cert.SerialNumber, label);
            Assert.Contains("MST:0100000002", cert.Subject);
        }

        [Fact]
        public void ChangePinToken_SetsTheNewPin()
        {
            Assert.True(TokenHeper.loginUser(standIns.Session, StandIns.UserPin, out string err), err);
            Assert.True(TokenHeper.changePinToken(standIns.Session, "246810", StandIns.UserPin, out err), err);
            TokenHeper.logout(standIns.Session);
            Assert.False(TokenHeper.loginUser(standIns.Session, StandIns.UserPin, out err));
            Assert.True(TokenHeper.loginUser(standIns.Session, "246810", out err), err);
            Assert.True(TokenHeper.changePinToken(standIns.Session, StandIns.UserPin, "246810", out err), err);
            TokenHeper.logout(standIns.Session);
        }

        [Fact]
        public void WrongAccountPassword_GivesTheProvidersMessage()
        {
            ResponseModel response = RestfulAPI.Call(ApiFunction.GEN_KEY_FSMS_CORECA, new RequestModel { username = "0100000001", password = "wrong" });
            Assert.NotEqual(0, response.ResponseCode);
            Assert.Equal("Tài khoản hoặc mật khẩu không chính xác", response.ResponseMessage);
        }

        [Fact]
        public void DeleteCertificate_RemovesExactlyThatCertificate()
        {
            X509Certificate2 kept = standIns.ImportIssued("0100000001", "test@1");
            X509Certificate2 removed = standIns.ImportIssued("0100000001", "test@1");
            Assert.True(TokenHeper.loginUser(standIns.Session, StandIns.UserPin, out string err), err);
            try
            {
                TokenHeper.deleteCertificate(standIns.Session, removed);
                var left = TokenHeper.getListCerificate(standIns.Session, out err).Select(c => c.Thumbprint).ToList();
                Assert.Contains(kept.Thumbprint, left);
                Assert.DoesNotContain(removed.Thumbprint, left);
                Exception e = Assert.Throws<Exception>(() => TokenHeper.deleteCertificate(standIns.Session, removed));
                Assert.Equal("Certificate not found in token", e.Message);

                Helpers.getCerificateBySN(standIns.Session, kept.SerialNumber, out byte[] id, out string label);
                Helpers.DeleteCertificate(standIns.Session, kept);
                Assert.Null(Helpers.getCerificateBySN(standIns.Session, kept.SerialNumber, out _, out _));
                Assert.Equal("Not found Object By ID", Assert.Throws<Exception>(() => Helpers.DeleteObjectById(standIns.Session, id)).Message);
            }
            finally
            {
                TokenHeper.logout(standIns.Session);
            }
        }

        [Fact]
        public void OfflineFile_IsDecryptedWithTheTokenSerialAsSalt()
        {
            MainProcess form = (MainProcess)FormatterServices.GetUninitializedObject(typeof(MainProcess));
            MethodInfo decrypt = typeof(MainProcess).GetMethod("AES_Decrypt", BindingFlags.NonPublic | BindingFlags.Instance);
            Func<string, string, string, byte[]> open = (file, password, salt) =>
                (byte[])decrypt.Invoke(form, new object[] { Convert.FromBase64String(File.ReadAllText(file)), Encoding.UTF8.GetBytes(password), salt });
            string plain = Path.Combine(standIns.Dir, "plain.dat"), withCert = Path.Combine(standIns.Dir, "with-cert.dat");
            string certSerial = "5A0B";
            Offline(plain);
            Offline(withCert, "--cert-serial", certSerial.ToLower());

            byte[] pkcs12 = open(plain, "test@1", standIns.Serial);
            Assert.Contains("MST:0100000001", new X509Certificate2(pkcs12, "test@1").Subject);
            Assert.NotNull(new X509Certificate2(open(withCert, "test@1", standIns.Serial + certSerial), "test@1"));
            Assert.Null(open(plain, "test@2", standIns.Serial));
        }

        private void Offline(string file, params string[] more)
        {
            StandIns.Run("python3", new[] { StandIns.Server, "offline", "--data", standIns.DataPath, "--state", standIns.StatePath,
                "--user", "0100000001", "--password", "test@1", "--serial", standIns.Serial, "--out", file }.Concat(more).ToArray());
        }
    }
}
