using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using Net.Pkcs11Interop.HighLevelAPI;
using Newtonsoft.Json.Linq;
using Xunit;

namespace fisca.Tests
{
    /// <summary>
    /// Jobs 2, 3, 7, 6 and 10 of the tray program, on the token and provider stand-ins.
    /// </summary>
    [Collection("stand-ins")]
    public class TokenJobTests
    {
        private readonly StandIns standIns;

        public TokenJobTests(StandIns standIns)
        {
            this.standIns = standIns;
        }

        private void ProcessToken()
        {
            Main main = (Main)FormatterServices.GetUninitializedObject(typeof(Main));
            typeof(Main).GetMethod("ProcessToken", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(main, new object[] { standIns.Session, standIns.Serial, "V4" });
        }

        private void MarkLocked(string soPin, string setPin)
        {
            standIns.EditData(d => d["locked_tokens"] = new JObject { [standIns.Serial] = new JObject { ["SoPin"] = soPin, ["SetPin"] = setPin } });
            if (File.Exists(standIns.StatePath))
            {
                JObject state = standIns.State;
                state.Remove("unlocked");
                File.WriteAllText(standIns.StatePath, state.ToString());
            }
        }

        [Fact]
        public void WaitForTokenInsertion_ReturnsThePluggedInToken()
        {
            List<Slot> slots = (List<Slot>)typeof(Main).GetMethod("waitForTokenInsertion", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { new Pkcs11(standIns.Driver, false) });
            Assert.Equal(standIns.Serial, slots.Single().GetTokenInfo().SerialNumber);
        }

        [Fact]
        public void ProcessToken_ResetsALockedPinAndPushesTheCertificates()
        {
            X509Certificate2 cert = standIns.ImportIssued("0100000001", "test@1");
            Assert.True(TokenHeper.loginUser(standIns.Session, StandIns.UserPin, out string err), err);
            Assert.True(TokenHeper.changePinToken(standIns.Session, "999999", StandIns.UserPin, out err), err);
            TokenHeper.logout(standIns.Session);
            MarkLocked(StandIns.SoPin, StandIns.UserPin);

            ProcessToken();

            Assert.True(TokenHeper.loginUser(standIns.Session, StandIns.UserPin, out err), err);
            TokenHeper.logout(standIns.Session);
            JObject state = standIns.State;
            Assert.True((bool)state["lock_reports"].Last["Status"]);
            Assert.Contains(standIns.Serial, state["unlocked"].Values<string>());
            JToken pushed = state["pushed"][standIns.Serial]["ArrayCert"];
            Assert.Contains(pushed, c => (string)c["SN"] == cert.SerialNumber.ToUpper() && (string)c["MST"] == "0100000001");
        }

        [Fact]
        public void ProcessToken_ReportsAWrongSoPin()
        {
            MarkLocked("00000000", "111111");

            ProcessToken();

            JToken report = standIns.State["lock_reports"].Last;
            Assert.False((bool)report["Status"]);
            Assert.Equal("Mã PIN không chính xác", (string)report["Message"]);
            Assert.True(TokenHeper.loginUser(standIns.Session, StandIns.UserPin, out string err), err);
            TokenHeper.logout(standIns.Session);
        }
    }
}
