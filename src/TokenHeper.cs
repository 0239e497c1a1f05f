/*
 * Static wrappers over a Pkcs11Interop session that log in as SO or normal user, log out, change
 * or initialise a PIN, list the X.509 certificates stored on the token, and delete one of them.
 * The login and PIN methods catch Pkcs11Exception and return false with a message from
 * Helpers.ConvertPkcs11Exception instead of throwing. Listing returns null with a message on
 * failure, while deleting lets every exception reach the caller. The caller owns the session and
 * its open/close; InitPin needs an SO login first, so loginSO, InitPin and logout are called in
 * that order.
 */
using Net.Pkcs11Interop.Common;
using Net.Pkcs11Interop.HighLevelAPI;
using Org.BouncyCastle.X509;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace fisca
{
    internal class TokenHeper
    {
        /// <summary>
        /// Both already-logged-in return codes count as success; the second means a different user
        /// type holds the login, so the session is then not in SO state.
        /// </summary>
        public static bool loginSO(Session session, string pin, out string errMessage)
        {
            errMessage = "";
            try
            {
                session.Login(CKU.CKU_SO, pin);
                return true;
            }
            catch(Pkcs11Exception ex)
            {
                if (ex.RV == CKR.CKR_USER_ALREADY_LOGGED_IN)
                   return true;
                else if (ex.RV == CKR.CKR_USER_ANOTHER_ALREADY_LOGGED_IN)
                {
                    return true;
                }
                else
                {
                    errMessage = Helpers.ConvertPkcs11Exception(ex);
                    return false;
                }

            }
        }

        /// <summary>
        /// Only Pkcs11Exception is swallowed, e.g. when nobody is logged in, so logout can be
        /// called unconditionally; other exception types still propagate.
        /// </summary>
        public static void logout(Session session)
        {
            try
            {
                session.Logout();
            }
            catch (Pkcs11Exception) { }
        }

        /// <summary>
        /// Parameters are new PIN first, old PIN second, while SetPin takes old first; the swap
        /// happens in the call below.
        /// </summary>
        public static bool changePinToken(Session session, string pinnew, string pinold, out string errMessage)
        {
            errMessage = string.Empty;
            try
            {
                session.SetPin(pinold, pinnew);
                return true;
            }
            catch (Pkcs11Exception ex)
            {
                errMessage = Helpers.ConvertPkcs11Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Unlike loginSO, a login held by another user type is not accepted and comes back as
        /// false with a message.
        /// </summary>
        public static bool loginUser(Session session, string pin, out string errMessage)
        {
            errMessage = "";
            try
            {
                session.Login(CKU.CKU_USER, pin);
                return true;
            }
            catch (Pkcs11Exception ex)
            {
                if (ex.RV == CKR.CKR_USER_ALREADY_LOGGED_IN)
                    return true;
                errMessage = Helpers.ConvertPkcs11Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Sets the normal user's PIN; PKCS#11 allows this only in a session where the SO is logged
        /// in.
        /// </summary>
        public static bool InitPin(Session session, string Pin, out string errMessage)
        {
            errMessage = string.Empty;
            try
            {
                //login voi role so truoc khi khoi tao pin
                session.InitPin(Pin);
                return true;
            }
            catch (Pkcs11Exception ex)
            {
                if (ex.RV == CKR.CKR_USER_ALREADY_LOGGED_IN)
                    return true;
                errMessage = Helpers.ConvertPkcs11Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns null both when nothing matches and on any error, which errMessage then holds, so
        /// callers must test for null. An empty list is never returned.
        /// </summary>
        public static List<X509Certificate2> getListCerificate(Session session, out string errMessage)
        {
            errMessage = string.Empty;
            try
            {
                var attrs = new List<ObjectAttribute>();
                // All three attributes must match: certificate objects stored on the token (not
                // session objects) of type X.509.
                attrs.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_CERTIFICATE)); //CKA_CLASS the loai cert cho search
                attrs.Add(new ObjectAttribute(CKA.CKA_TOKEN, true));
                attrs.Add(new ObjectAttribute(CKA.CKA_CERTIFICATE_TYPE, CKC.CKC_X_509)); // CKA_CERTIFICATE_TYPE là loại cert, ở đây là X.509

                var certs = session.FindAllObjects(attrs);
                if (certs.Count == 0) return null;
                var certificates = new List<X509Certificate2>();
                foreach(var item in certs)
                {
                    // Only CKA_VALUE, the DER encoding, is requested, so the result list has one
                    // entry and index 0 reads it.
                    var publicAttributes = new List<CKA>();
                    publicAttributes.Add(CKA.CKA_VALUE);

                    var certificateAttr = session.GetAttributeValue(item, publicAttributes);
                    // A value that does not parse as a certificate throws here; the catch below
                    // then discards the whole list, not just that object.
                    certificates.Add(new X509Certificate2(certificateAttr[0].GetValueAsByteArray()));
                }
                return certificates;

            }catch(Exception ex)
            {
                // Any exception type is caught here, so its plain Message is used instead of the
                // PKCS#11 code conversion.
                errMessage = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Unlike the other helpers, failures are thrown to the caller rather than reported through
        /// an error string.
        /// </summary>
        public static void deleteCertificate(Session session, X509Certificate2 certificate)
        {
            try
            {
                // The certificate is reparsed and re-encoded so the CKA_VALUE template holds DER
                // bytes, which must equal the stored value byte for byte to match.
                X509CertificateParser certParser = new X509CertificateParser();
                var bouncyCert = certParser.ReadCertificate(certificate.RawData);


                var pkiAttrs = new List<ObjectAttribute>();
                pkiAttrs.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_CERTIFICATE));//CKA_CLASS là loại object
                pkiAttrs.Add(new ObjectAttribute(CKA.CKA_TOKEN, true));//CKA_TOKEN có là thuộc tính object lưu token
                pkiAttrs.Add(new ObjectAttribute(CKA.CKA_CERTIFICATE_TYPE, CKC.CKC_X_509)); //CKA_CERTIFICATE_TYPE là loại cert, ở đây là X.509
                pkiAttrs.Add(new ObjectAttribute(CKA.CKA_VALUE, bouncyCert.GetEncoded()));//CKA_VALUE dữ ệu của Cert

                var certificates = session.FindAllObjects(pkiAttrs);
                // Zero matches and two or more identical copies both throw the same message, so
                // nothing is destroyed unless exactly one object matches.
                if (certificates.Count != 1) throw new Exception("Certificate not found in token");
                var signCertificate = certificates[0];
                session.DestroyObject(signCertificate);
            }catch(Exception)
            {
                // Rethrows the same exception with its stack trace intact.
                throw;
            }

        }
    }
}
