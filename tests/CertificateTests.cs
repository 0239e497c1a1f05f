/*
 * Drives certificate loading through the shared StandIns fixture. LoadOnline and InTokenWindow
 * work the token window and return the texts of the dialogs they answered, and State exposes the
 * JSON the server side records. The online test loads a certificate, rejects a wrong password, and
 * replaces the certificate of another tax code. The offline test has the python3 server script
 * write a file and loads it through the private process_genoff. The last test confirms a
 * certificate through FrmConfirm.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace fisca.Tests
{
    /// <summary>
    /// Certificates loaded onto the token in the token window, online with an account and offline
    /// from an encrypted file, and confirmed with FrmConfirm.
    /// </summary>
    [Collection("stand-ins")]
    public class CertificateTests
    {
        /// <summary>
        /// The Collection attribute makes xUnit give every class in the collection the same
        /// StandIns instance, so token contents and server state carry over between tests; that is
        /// why checks look at the last report or at certificates added since a snapshot rather than
        /// at totals.
        /// </summary>
        private readonly StandIns standIns;

        public CertificateTests(StandIns standIns)
        {
            this.standIns = standIns;
        }

        [Fact]
        public void GenOnline_LoadsTheIssuedCertificateAfterRemovingAnotherTaxCode()
        {
            X509Certificate2 first = standIns.LoadOnline("0100000001", "test@1", out List<string> seen);
            Assert.Contains("Nạp chứng thư số thành công", seen.Last());
            // The certificate found on the token by serial number must be the very one issued,
            // compared by thumbprint.
            Assert.Equal(first.Thumbprint, Helpers.getCerificateBySN(standIns.Session, first.SerialNumber, out _, out _).Thumbprint);
            // Reports pile up across tests, so only the last one, written by this load, is
            // checked; its RequestID must match the one the server stored under this serial.
            JToken report = standIns.State["gen_reports"].Last;
            Assert.True((bool)report["Status"]);
            Assert.Equal((string)standIns.State["issued"][first.SerialNumber]["RequestID"], (string)report["RequestID"]);

            // A wrong password makes GenOnline throw with the account message; any dialog shown
            // meanwhile is answered No.
            Exception e = Assert.Throws<Exception>(() => standIns.InTokenWindow(window => StandIns.GenOnline(window, "0100000001", "wrong"), Dialogs.Answer(DialogResult.No)));
            Assert.Equal("Tài khoản hoặc mật khẩu không chính xác", e.Message);

            // Loading for a second tax code first warns, in the first dialog, about the
            // certificate of another tax code, and that certificate is gone afterwards, as the
            // thumbprint check shows.
            standIns.LoadOnline("0100000002", "test@2", out seen);
            Assert.Contains("mã số thuế khác", seen[0]);
            Assert.DoesNotContain(standIns.Certificates(), c => c.Thumbprint == first.Thumbprint);
            // After the second account's load the user PIN is 246810, so the test logs in with it
            // and changes it back to UserPin for the tests that follow.
            Assert.True(TokenHeper.loginUser(standIns.Session, "246810", out string err), err);
            Assert.True(TokenHeper.changePinToken(standIns.Session, StandIns.UserPin, "246810", out err), err);
            TokenHeper.logout(standIns.Session);
        }

        [Fact]
        public void GenOffline_LoadsAFileOfThisTokenOrOfOneOfItsCertificates()
        {
            // A file made for the token's own serial loads a certificate whose subject carries the
            // tax code of account 0100000001.
            X509Certificate2 plain = GenOffline(Offline(standIns.Serial));
            Assert.Contains("MST:0100000001", plain.Subject);
            // arrCert is given this certificate before the second load, whose file is bound to its
            // serial through --cert-serial.
            Globals.Instance.arrCert = new List<X509Certificate2> { plain };
            GenOffline(Offline(standIns.Serial, "--cert-serial", plain.SerialNumber));

            // A file made for another serial must fail with the mismatch message.
            Exception e = Assert.Throws<Exception>(() => GenOffline(Offline("OTHER" + standIns.Serial)));
            Assert.Contains("File bù hạn và thông tin token không khớp!", e.Message);
        }

        private string Offline(string serial, params string[] more)
        {
            // A fresh GUID name keeps the files of separate calls apart in the fixture folder.
            string file = Path.Combine(standIns.Dir, Guid.NewGuid() + ".dat");
            // The server script writes the offline file for account 0100000001; extra options are
            // appended after the fixed ones.
            StandIns.Run("python3", new[] { StandIns.Server, "offline", "--data", standIns.DataPath, "--state", standIns.StatePath,
                "--user", "0100000001", "--password", "test@1", "--serial", serial, "--out", file }.Concat(more).ToArray());
            return file;
        }

        private X509Certificate2 GenOffline(string file)
        {
            // Snapshot of the token's certificates, so the new one can be picked out by thumbprint
            // afterwards; Single fails if the load added none or more than one.
            List<X509Certificate2> before = standIns.Certificates();
            List<string> seen = standIns.InTokenWindow(window =>
            {
                Dialogs.Fill(window, "txt_genoff_filepath", file);
                Dialogs.Fill(window, "txt_genoff_mk", "test@1");
                Dialogs.Fill(window, "txt_genoff_mktoken", StandIns.UserPin);
                // process_genoff is private, so it is invoked by reflection on the window once the
                // file path, the file password and the token PIN are filled.
                typeof(MainProcess).GetMethod("process_genoff", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, null);
            }, Dialogs.Answer(DialogResult.OK));
            // Exactly one dialog is expected, the success message.
            Assert.Contains("Nạp chứng thư số thành công", seen.Single());
            return standIns.Certificates().Single(c => !before.Any(b => b.Thumbprint == c.Thumbprint));
        }

        [Fact]
        public void FrmConfirm_ConfirmsTheSelectedCertificateAndClosesWithOk()
        {
            X509Certificate2 cert = standIns.LoadOnline("0100000001", "test@1", out _);
            DialogResult result = DialogResult.None;
            // The first form is FrmConfirm itself, whose confirm button is pressed; any later
            // dialog is closed with OK.
            List<string> seen = Dialogs.Run(() => result = new FrmConfirm(new List<X509Certificate2> { cert }).ShowDialog(), form =>
            {
                if (form is FrmConfirm) Dialogs.Press(form, "btn_confirm");
                else form.DialogResult = DialogResult.OK;
                return true;
            });
            Assert.Equal(DialogResult.OK, result);
            Assert.Contains("Xác nhận chứng thư số thành công", seen[0]);
            // The server state records the confirmation under the certificate's serial.
            Assert.True((bool)standIns.State["issued"][cert.SerialNumber]["confirmed"]);
        }
    }
}
