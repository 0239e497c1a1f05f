/*
 * Loads a PKCS#11 driver chosen by a version string, opens a session on the slot that
 * Helpers.FindSlot returns, and reads or deletes the X.509 certificate objects stored on the
 * token. The methods share the pkcs11 and session fields: openSession loads the driver if needed,
 * and the certificate methods open a session on demand, while loginSO and InitPin expect an open
 * session. Most failures come back as false or null, with the text in lastError. deleteCertificate
 * instead lets its exception reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Net.Pkcs11Interop.HighLevelAPI;
using Net.Pkcs11Interop.Common;
using Org.BouncyCastle.X509;

namespace fisca
{
    public class TokenClass
    {
        Pkcs11 pkcs11 = null;
        Session session = null;
        /// <summary>
        /// Token serial number, set each time openSession succeeds.
        /// </summary>
        public string SN = null;
        public string TokenVersion;
        /// <summary>
        /// Message from the most recent failure. It is never cleared, so it only has meaning right
        /// after a false or null return.
        /// </summary>
        public string lastError;
        public TokenClass(string version)
        {
            TokenVersion = version;
        }

        public void LoadToken()
        {
            string dllDir = TokenVersionSettings.DRIVER_FOLDER;
            try
            {

                // Any version other than the first three falls through to the fourth library.
                if (TokenVersion == TokenVersionSettings.TOKEN_V1)
                {
                    // The true argument lets the library use operating-system locking.
                    pkcs11 = new Pkcs11(dllDir + TokenVersionSettings.TOKEN_LIB_NAME_V1, true);
                }
                else if (TokenVersion == TokenVersionSettings.TOKEN_V2)
                {
                    pkcs11 = new Pkcs11(dllDir + TokenVersionSettings.TOKEN_LIB_NAME_V2, true);
                }
                else if (TokenVersion == TokenVersionSettings.TOKEN_V3)
                {
                    pkcs11 = new Pkcs11(dllDir + TokenVersionSettings.TOKEN_LIB_NAME_V3, true);
                }
                else
                {
                    pkcs11 = new Pkcs11(dllDir + TokenVersionSettings.TOKEN_LIB_NAME_V4, true);
                }
            }
            catch (Exception e)
            {
                // On failure pkcs11 stays null, and a later openSession reports its own error
                // through its catch.
                lastError = e.Message;
            }

        }

        public bool openSession()
        {
            try
            {
                if (pkcs11 == null)
                {
                    LoadToken();
                }
                Slot slot = Helpers.FindSlot(pkcs11);
                if (slot == null)
                {
                    lastError = "Không có token";
                    return false;
                }
                // The serial number is read before the session is opened, so SN is set even if
                // OpenSession then throws.
                SN = slot.GetTokenInfo().SerialNumber;
                // False requests a read-write session. PKCS#11 needs one for SO login, InitPin and
                // DestroyObject.
                session = slot.OpenSession(false);
                return true;
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return false;
            }
        }
        public bool loginSO(string pin)
        {
            try
            {
                session.Login(CKU.CKU_SO, pin);
                return true;
            }
            catch (Net.Pkcs11Interop.Common.Pkcs11Exception e)
            {
                // A repeated login is treated as success, so callers can call this before each SO
                // operation.
                if (e.RV == CKR.CKR_USER_ALREADY_LOGGED_IN)
                    return true;
                lastError = Helpers.ConvertPkcs11Exception(e);
                return false;
            }
        }
        public List<X509Certificate2> getListCerificate()
        {
            try
            {
                // If opening fails here, session stays null and the exception below is kept in
                // lastError, so the caller gets null.
                if (session == null) openSession();

                List<ObjectAttribute> oa = new List<ObjectAttribute>();
                oa.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_CERTIFICATE));
                oa.Add(new ObjectAttribute(CKA.CKA_TOKEN, true));
                oa.Add(new ObjectAttribute(CKA.CKA_CERTIFICATE_TYPE, CKC.CKC_X_509));
                List<ObjectHandle> foundObjects = session.FindAllObjects(oa);
                // A token with no certificates also returns null, but here lastError is left
                // unchanged.
                if (foundObjects.Count == 0) return null;

                List<X509Certificate2> ret = new List<X509Certificate2>();
                foreach(ObjectHandle oh in foundObjects)
                {
                    List<CKA> searchAttributes = new List<CKA>();
                    searchAttributes.Add(CKA.CKA_VALUE);               
                    List<ObjectAttribute> foundAttributes = session.GetAttributeValue(oh, searchAttributes);
                    // The only attribute requested was CKA_VALUE, the DER bytes, so index 0 is the
                    // certificate.
                    ret.Add(new X509Certificate2(foundAttributes[0].GetValueAsByteArray()));
                }

                return ret;
            }

            catch (Exception e)
            {
                lastError = e.Message;
                return null;
            }
        }
        public void deleteCertificate(X509Certificate2 certificate)
        {
            try
            {
                if (session == null) openSession();
                X509CertificateParser parser = new X509CertificateParser();
                // Re-encoding through BouncyCastle gives the DER bytes that CKA_VALUE is matched
                // against byte for byte.
                Org.BouncyCastle.X509.X509Certificate cer = parser.ReadCertificate(certificate.RawData);
                List<ObjectAttribute> oaCert = new List<ObjectAttribute>();
                oaCert.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_CERTIFICATE));
                oaCert.Add(new ObjectAttribute(CKA.CKA_TOKEN, true));
                oaCert.Add(new ObjectAttribute(CKA.CKA_CERTIFICATE_TYPE, CKC.CKC_X_509));
                oaCert.Add(new ObjectAttribute(CKA.CKA_VALUE, cer.GetEncoded()));
                List<ObjectHandle> certs = session.FindAllObjects(oaCert);

                // Zero matches and duplicate identical objects both throw, so nothing is deleted
                // when the target is ambiguous.
                if (certs.Count != 1)
                    throw new Exception("Certificate not found in token");

                ObjectHandle cert = certs[0];
                session.DestroyObject(cert);
            }
            catch (Exception)
            {
                throw;
            }

        }


        /// <summary>
        /// Sets the user PIN. Under PKCS#11 this needs the session to be logged in as SO first,
        /// through loginSO.
        /// </summary>
        public bool InitPin(string Pin)
        {
            try
            {
                session.InitPin(Pin);
                return true;
            }
            catch (Net.Pkcs11Interop.Common.Pkcs11Exception e)
            {
                // The already-logged-in code counts as success here too, matching loginSO.
                if (e.RV == CKR.CKR_USER_ALREADY_LOGGED_IN)
                    return true;
                lastError = Helpers.ConvertPkcs11Exception(e);
                return false;
            }
        }
    }
}
