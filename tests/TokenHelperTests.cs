/*
 * Calls the token helpers directly. InitToken and TokenClass open their own sessions, while
 * Helpers and TokenHeper take the fixture's shared Session. Each test that logs in logs out again,
 * inside finally where an assert could fail midway, because the session is shared with the other
 * classes of the collection. PINs changed here are set back to UserPin before the test ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Net.Pkcs11Interop.Common;
using Net.Pkcs11Interop.HighLevelAPI;
using Xunit;

namespace fisca.Tests
{
    /// <summary>
    /// The token helpers the program offers a caller (InitToken, TokenClass, Helpers, TokenHeper),
    /// on the token stand-in.
    /// </summary>
    [Collection("stand-ins")]
    public class TokenHelperTests
    {
        private readonly StandIns standIns;

        public TokenHelperTests(StandIns standIns)
        {
            this.standIns = standIns;
        }

        [Fact]
        public void InitToken_FindsTheTokenThroughTheDriversAndRefusesAWrongPin()
        {
            InitToken init = new InitToken();
            // IninSession finds the token and fills SN and tokenVersion; lastError carries the
            // reason when it fails and serves as the assert message.
            Assert.True(init.IninSession(), init.lastError);
            Assert.Equal(standIns.Serial, init.SN);
            Assert.Equal("V4", init.tokenVersion);
            // A wrong PIN returns false and leaves the mapped incorrect-PIN message in lastError.
            Assert.False(init.login("000000"));
            Assert.Equal("Mã PIN không chính xác", init.lastError);
            Assert.True(init.login(StandIns.UserPin));
            // The login was made on init's own session, so that is the one logged out.
            TokenHeper.logout(init.session);
        }

        [Fact]
        public void TokenClass_OpensListsDeletesAndResetsThePinAsSo()
        {
            X509Certificate2 cert = standIns.LoadOnline("0100000001", "test@1", out _);
            // TokenClass takes the version as the name of the enum value, here V4.
            TokenClass token = new TokenClass(TokenVersion.V4.ToString());
            Assert.True(token.openSession(), token.lastError);
            Assert.Equal(standIns.Serial, token.SN);
            Assert.Contains(token.getListCerificate(), c => c.Thumbprint == cert.Thumbprint);

            // An SO login with a wrong PIN fails with the same incorrect-PIN text as a user login.
            Assert.False(token.loginSO("00000000"));
            Assert.Equal("Mã PIN không chính xác", token.lastError);
            Assert.True(token.loginSO(StandIns.SoPin), token.lastError);
            token.deleteCertificate(cert);
            // getListCerificate can give null, so an empty list is used in its place for the
            // check.
            Assert.DoesNotContain(token.getListCerificate() ?? new System.Collections.Generic.List<X509Certificate2>(), c => c.Thumbprint == cert.Thumbprint);
            // InitPin, done as SO, sets the user PIN to 135790; the shared session is logged out
            // so that a user login can prove the new PIN, and changePinToken then puts UserPin
            // back.
            Assert.True(token.InitPin("135790"), token.lastError);
            TokenHeper.logout(standIns.Session);
            Assert.True(TokenHeper.loginUser(standIns.Session, "135790", out string err), err);
            Assert.True(TokenHeper.changePinToken(standIns.Session, StandIns.UserPin, "135790", out err), err);
            TokenHeper.logout(standIns.Session);
        }

        [Fact]
        public void Helpers_GenerateKeysThatFindKeyObjectCountsAndDeleteObjectByIdRemoves()
        {
            Session session = standIns.Session;
            Assert.True(TokenHeper.loginUser(session, StandIns.UserPin, out string err), err);
            try
            {
                // Counts of key objects for the five type numbers FindKeyObject takes, read first
                // so the test does not depend on what earlier tests left.
                int[] before = new int[5];
                for (int type = 0; type < 5; type++) before[type] = Helpers.FindKeyObject(session, type);
                byte[] rsaId = session.GenerateRandom(20), aesId = session.GenerateRandom(20);
                // One RSA 2048 pair, EC pairs of 256 and 384 bits, and one 32-byte AES key, each
                // under its own random 20-byte id.
                Helpers.GenerateKeyPair(session, "rsa", rsaId, 2048, out ObjectHandle rsaPublic, out ObjectHandle rsaPrivate);
                Helpers.GenerateKeyPairECDSA(session, "ec256", session.GenerateRandom(20), 256, out ObjectHandle ecPublic, out ObjectHandle ecPrivate);
                Helpers.GenerateKeyPairECDSA(session, "ec384", session.GenerateRandom(20), 384, out _, out _);
                Helpers.GenerateKey(session, "aes", aesId, 32);

                // The two EC pairs account for the +2 of types 3 and 4, and the RSA pair and the
                // AES key for the +1 of types 0 to 2; that is why removing the RSA and AES ids
                // restores those three counts.
                Assert.Equal(new[] { before[0] + 1, before[1] + 1, before[2] + 1, before[3] + 2, before[4] + 2 },
                    new[] { 0, 1, 2, 3, 4 }.Select(type => Helpers.FindKeyObject(session, type)));
                // The EC pair is kept on the token, as the RSA pair is.
                foreach (ObjectHandle key in new[] { ecPublic, ecPrivate })
                    Assert.Equal(new byte[] { 1 }, session.GetAttributeValue(key, new List<CKA> { CKA.CKA_TOKEN })[0].GetValueAsByteArray());

                // One DeleteObjectById on the RSA id removes both halves of the pair, since both
                // count restores for those types hold.
                Helpers.DeleteObjectById(session, rsaId);
                Helpers.DeleteObjectById(session, aesId);
                Assert.Equal(before[0], Helpers.FindKeyObject(session, 0));
                Assert.Equal(before[1], Helpers.FindKeyObject(session, 1));
                Assert.Equal(before[2], Helpers.FindKeyObject(session, 2));
                // Deleting an id that has nothing left throws the plain not-found exception.
                Assert.Equal("Not found Object By ID", Assert.Throws<Exception>(() => Helpers.DeleteObjectById(session, rsaId)).Message);
            }
            finally
            {
                TokenHeper.logout(session);
            }
        }

        [Fact]
        public void LoginSO_TakesALoggedInUserAsSuccess()
        {
            Assert.True(TokenHeper.loginUser(standIns.Session, StandIns.UserPin, out string err), err);
            try
            {
                // With a user already logged in, loginSO gives true and an empty error even for a
                // wrong SO PIN, so a true result here says nothing about the SO PIN.
                Assert.True(TokenHeper.loginSO(standIns.Session, "00000000", out err));
                Assert.Equal("", err);
            }
            finally
            {
                TokenHeper.logout(standIns.Session);
            }
        }
    }
}
