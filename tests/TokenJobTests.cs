/*
 * Runs Main's private ProcessToken by reflection on a Main made without its constructor, for the
 * fixture's session, serial and version V4, and answers its dialogs through Dialogs.Run. The
 * server data is edited per test (locked tokens, contract days, certificates marked for removal),
 * and the state file is read back to see what ProcessToken reported. Each test restores the PIN,
 * certificates or data entries it changed, so the shared fixture stays usable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace fisca.Tests
{
    /// <summary>
    /// What the program does with a token plugged in (Main.ProcessToken): the remote PIN reset, the
    /// certificate and contract notices, the remote removal and the pushed certificate list.
    /// </summary>
    [Collection("stand-ins")]
    public class TokenJobTests
    {
        private readonly StandIns standIns;

        public TokenJobTests(StandIns standIns)
        {
            this.standIns = standIns;
        }

        /// <summary>
        /// Returns the texts of the dialogs ProcessToken showed, in order.
        /// </summary>
        private List<string> ProcessToken(Func<Form, bool> answer)
        {
            Main main = (Main)FormatterServices.GetUninitializedObject(typeof(Main));
            return Dialogs.Run(() => typeof(Main).GetMethod("ProcessToken", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(main, new object[] { standIns.Session, standIns.Serial, "V4" }), answer);
        }

        /// <summary>
        /// Marks the token as locked on the server, with the SO PIN to use and the new user PIN to
        /// set, and drops the state's unlocked list so that a later check of that list can only
        /// pass through this run.
        /// </summary>
        private void MarkLocked(string soPin, string setPin)
        {
            standIns.EditData(d => d["locked_tokens"] = new JObject { [standIns.Serial] = new JObject { ["SoPin"] = soPin, ["SetPin"] = setPin } });
            // The state file may not exist yet, and then there is nothing to clear.
            if (File.Exists(standIns.StatePath))
            {
                JObject state = standIns.State;
                state.Remove("unlocked");
                File.WriteAllText(standIns.StatePath, state.ToString());
            }
        }

        [Fact]
        public void ProcessToken_ResetsALockedPinAndPushesTheCertificates()
        {
            X509Certificate2 cert = standIns.LoadOnline("0100000001", "test@1", out _);
            Assert.True(TokenHeper.loginUser(standIns.Session, StandIns.UserPin, out string err), err);
            // The user PIN is changed to 999999, so a later successful login with UserPin can only
            // come from ProcessToken resetting it.
            Assert.True(TokenHeper.changePinToken(standIns.Session, "999999", StandIns.UserPin, out err), err);
            TokenHeper.logout(standIns.Session);
            // The reset is to log in with the real SO PIN and set UserPin again.
            MarkLocked(StandIns.SoPin, StandIns.UserPin);

            ProcessToken(Dialogs.Answer(DialogResult.Cancel));

            Assert.True(TokenHeper.loginUser(standIns.Session, StandIns.UserPin, out err), err);
            TokenHeper.logout(standIns.Session);
            JObject state = standIns.State;
            // The reset is reported as succeeded, the serial is recorded as unlocked, and the
            // token's certificates are pushed with their upper-case serial and tax code.
            Assert.True((bool)state["lock_reports"].Last["Status"]);
            Assert.Contains(standIns.Serial, state["unlocked"].Values<string>());
            JToken pushed = state["pushed"][standIns.Serial]["ArrayCert"];
            Assert.Contains(pushed, c => (string)c["SN"] == cert.SerialNumber.ToUpper() && (string)c["MST"] == "0100000001");
        }

        [Fact]
        public void ProcessToken_ReportsAWrongSoPinOrNoNewPin()
        {
            // With a wrong SO PIN the reset fails, the report carries the incorrect-PIN message,
            // and UserPin still works because nothing changed.
            MarkLocked("00000000", "111111");

            ProcessToken(Dialogs.Answer(DialogResult.Cancel));

            JToken report = standIns.State["lock_reports"].Last;
            Assert.False((bool)report["Status"]);
            Assert.Equal("Mã PIN không chính xác", (string)report["Message"]);
            Assert.True(TokenHeper.loginUser(standIns.Session, StandIns.UserPin, out string err), err);
            TokenHeper.logout(standIns.Session);

            // A null new PIN with the right SO PIN also gives a failed report and leaves the PIN
            // as it was.
            MarkLocked(StandIns.SoPin, null);

            ProcessToken(Dialogs.Answer(DialogResult.Cancel));

            Assert.False((bool)standIns.State["lock_reports"].Last["Status"]);
            Assert.True(TokenHeper.loginUser(standIns.Session, StandIns.UserPin, out err), err);
            TokenHeper.logout(standIns.Session);
        }

        [Fact]
        public void ProcessToken_ShowsTheNoticesOfTheCertificatesAccount()
        {
            // Account 0100000003 has notices in the server data, and its contract ends 10 days
            // from now, the value the finally restores.
            X509Certificate2 cert = standIns.LoadOnline("0100000003", "test@3", out _);
            TextWriter console = Console.Out;
            StringWriter toast = new StringWriter();
            // The toast writes to standard output, so Console.Out is captured and put back in
            // finally even if ProcessToken throws.
            Console.SetOut(toast);
            List<string> seen;
            try
            {
                seen = ProcessToken(Dialogs.Answer(DialogResult.OK));
            }
            finally
            {
                Console.SetOut(console);
            }

            // There are three dialogs in order: the extension notice naming the certificate's
            // upper-case serial, the certificate message, and the days left on the contract.
            Assert.Equal(3, seen.Count);
            Assert.Contains("Extend template", seen[0]);
            Assert.Contains(cert.SerialNumber.ToUpper(), seen[0]);
            Assert.Contains("Cert message", seen[1]);
            // Either 9 or 10 is accepted for the 10 days the data gives.
            Assert.Matches(@"MST 0100000003: (9|10) days", seen[2]);
            Assert.Contains("MST: 0100000003", toast.ToString());
            Assert.Contains(cert.NotAfter.ToString("dd/MM/yyyy"), toast.ToString());
            // The toast shows the tax code, the certificate's expiry date and the contract end
            // (today plus 10 days), each as dd/MM/yyyy.
            Assert.Contains(DateTime.Now.AddDays(10).ToString("dd/MM/yyyy"), toast.ToString());

            // A count of -2 days turns the third dialog into the ended message; finally restores
            // 10.
            standIns.EditData(d => d["accounts"]["0100000003"]["contract_to_days"] = -2);
            try
            {
                Assert.Contains("MST 0100000003: ended", ProcessToken(Dialogs.Answer(DialogResult.OK))[2]);
            }
            finally
            {
                standIns.EditData(d => d["accounts"]["0100000003"]["contract_to_days"] = 10);
            }
        }

        [Fact]
        public void ProcessToken_RemovesAMarkedCertificateOnceThePinIsGiven()
        {
            X509Certificate2 cert = standIns.LoadOnline("0100000001", "test@1", out _);
            string serial = cert.SerialNumber.ToUpper();
            // The server marks this certificate's upper-case serial for removal.
            standIns.EditData(d => d["deleted_certificates"] = new JArray(serial));
            try
            {
                // Cancel on the first question: its single dialog names the serial, the
                // certificate stays, and no removal report is written.
                Assert.Contains(serial, ProcessToken(form =>
                {
                    Dialogs.Press(form, "btn_cancel");
                    return true;
                }).Single());
                Assert.Contains(standIns.Certificates(), c => c.Thumbprint == cert.Thumbprint);
                Assert.Null(standIns.State["del_reports"]);

                // With the user PIN typed and OK pressed in FrmConfirmDelete the certificate is
                // removed; other dialogs are closed with OK, and the success text is the second
                // dialog.
                List<string> seen = ProcessToken(form =>
                {
                    if (form is FrmConfirmDelete)
                    {
                        Dialogs.Fill(form, "txt_pin", StandIns.UserPin);
                        Dialogs.Press(form, "btn_ok");
                    }
                    else form.DialogResult = DialogResult.OK;
                    return true;
                });
                Assert.Contains("Xóa chứng thư số thành công", seen[1]);
                Assert.DoesNotContain(standIns.Certificates(), c => c.Thumbprint == cert.Thumbprint);
                // The last removal report names the serial and succeeded.
                JToken report = standIns.State["del_reports"].Last;
                Assert.Equal(serial, (string)report["SnCert"]);
                Assert.True((bool)report["Status"]);

                // The provider gone after the first question: no earlier answer asks to remove the next certificate.
                standIns.LoadOnline("0100000001", "test@1", out _);
                standIns.LoadOnline("0100000001", "test@1", out _);
                // Every certificate now on the token is marked, so several questions are possible.
                standIns.EditData(d => d["deleted_certificates"] = new JArray(standIns.Certificates().Select(c => c.SerialNumber.ToUpper())));
                string domain = ApiFunction.DOMAIN;
                int asked = 0;
                try
                {
                    ProcessToken(form =>
                    {
                        if (form is FrmConfirmDelete)
                        {
                            asked++;
                            // After the first question DOMAIN points at a loopback port the test
                            // expects no answer from, so the provider cannot be reached from then
                            // on; finally restores the original.
                            ApiFunction.DOMAIN = "http://127.0.0.1:9/api/";
                            Dialogs.Press(form, "btn_cancel");
                        }
                        else form.DialogResult = DialogResult.OK;
                        return true;
                    });
                }
                finally
                {
                    ApiFunction.DOMAIN = domain;
                }
                Assert.Equal(1, asked);
            }
            finally
            {
                // The marked list is emptied whatever happens, so later ProcessToken runs find
                // nothing to remove.
                standIns.EditData(d => d["deleted_certificates"] = new JArray());
            }
        }
    }
}
