/*
 * Static helpers that drive a PKCS#11 token through Pkcs11Interop: they create RSA, EC and AES
 * keys, import a PKCS#12 key pair with its certificate, list and look up certificates, delete
 * objects, and supply small utilities for signing input, error text and numeric passcodes.
 * FindSlot picks the slot, and every other token helper works only through the Session passed in.
 * Objects are tied together by a shared CKA_LABEL and CKA_ID. ImportCertificate finds its private
 * key by that ID, so ImportP12 must create the keys before calling it. DeleteCertificate instead
 * links a certificate to its keys by RSA modulus and public exponent. BouncyCastle parses
 * certificates and holds big-integer key material, and .NET supplies X509Certificate2 and the
 * PKCS#12 private key.
 */
using Net.Pkcs11Interop.Common;
using Net.Pkcs11Interop.HighLevelAPI;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.X509;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Security.Cryptography;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace fisca
{
    static class Helpers
    {
        static byte[] iv;
        /// <summary>
        /// Find the first available slot with token
        /// </summary>
        /// <param name="pkcs11">Initialized PKCS#11 library</param>
        /// <returns>Slot with token or null if token was not found</returns>
        public static Slot FindSlot(Pkcs11 pkcs11)
        {
            // Get list of available slots with token present
            List<Slot> slots = pkcs11.GetSlotList(true);

            // GetSlotList(true) returns only slots whose token is present, so with two readers
            // holding tokens the first listed slot wins, whatever order the library reports.
            if (slots.Count >= 1)
                return slots[0];

            // An empty list, meaning no token is inserted, yields null rather than an exception,
            // so callers must check the result before opening a session.
            return null;
        }

        /// <summary>
        /// Generate RSA key pair
        /// </summary>
        /// <param name="session">Read-write session with user logged in</param>
        /// <param name="ckaLabel">The label of the keys</param>
        /// <param name="ckaId">The ID byte array of the keys</param>
        public static void GenerateKeyPair(Session session, string ckaLabel, byte[] ckaId, ulong keySize, out ObjectHandle publicKeyHandle, out ObjectHandle privateKeyHandle)
        {
            // Specify public key template
            // Note that some token may or may not really support these attributes
            List<ObjectAttribute> publicKeyAttributes = new List<ObjectAttribute>();
            // The public and private templates carry the same CKA_LABEL and CKA_ID, which is how
            // ImportCertificate later finds this private key by ID and copies its label onto the
            // certificate.
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_PUBLIC_KEY));
            // CKA_TOKEN true makes the key persistent on the device rather than a session object
            // that disappears when the session closes.
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_TOKEN, true));
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_PRIVATE, false));
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_LABEL, ckaLabel));
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_ID, ckaId));
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_ENCRYPT, true));
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_VERIFY, true));
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_VERIFY_RECOVER, true));
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_WRAP, true));
            // The modulus length is given in bits, so keySize is passed straight through, e.g.
            // 2048 for a 2048-bit key.
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_MODULUS_BITS, keySize));
            // The public exponent is a fixed big-endian byte string, the form PKCS#11 uses for
            // big-integer attributes.
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_PUBLIC_EXPONENT, new byte[] { 0x01, 0x00, 0x01 }));

            // Specify private key template
            List<ObjectAttribute> privateKeyAttributes = new List<ObjectAttribute>();
            privateKeyAttributes.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_PRIVATE_KEY));
            privateKeyAttributes.Add(new ObjectAttribute(CKA.CKA_TOKEN, true));
            // CKA_PRIVATE true means the key is only visible after login, and CKA_SENSITIVE below
            // keeps its secret components from being read back out as plain values.
            privateKeyAttributes.Add(new ObjectAttribute(CKA.CKA_PRIVATE, true));
            privateKeyAttributes.Add(new ObjectAttribute(CKA.CKA_LABEL, ckaLabel));
            privateKeyAttributes.Add(new ObjectAttribute(CKA.CKA_ID, ckaId));
            privateKeyAttributes.Add(new ObjectAttribute(CKA.CKA_SENSITIVE, true));
            privateKeyAttributes.Add(new ObjectAttribute(CKA.CKA_DECRYPT, true));
            privateKeyAttributes.Add(new ObjectAttribute(CKA.CKA_SIGN, true));
            privateKeyAttributes.Add(new ObjectAttribute(CKA.CKA_SIGN_RECOVER, true));
            privateKeyAttributes.Add(new ObjectAttribute(CKA.CKA_UNWRAP, true));

            // Specify key generation mechanism
            Mechanism mechanism = new Mechanism(CKM.CKM_RSA_PKCS_KEY_PAIR_GEN);

            // Generate key pair
            session.GenerateKeyPair(mechanism, publicKeyAttributes, privateKeyAttributes, out publicKeyHandle, out privateKeyHandle);
        }

        /// <summary>
        /// Generate ECC key pair
        /// </summary>
        /// <param name="session">Read-write session with user logged in</param>
        /// <param name="ckaLabel">The label of the keys</param>
        /// <param name="ckaId">The ID byte array of the keys</param>
        /// <param name="keySize">The key size (256, 384)</param>
        /// <param name="publicKeyHandle">Public key handle</param>
        /// <param name="privateKeyHandle">Private key handle</param>
        public static void GenerateKeyPairECDSA(Session session, string ckaLabel, byte[] ckaId, ulong keySize, out ObjectHandle publicKeyHandle, out ObjectHandle privateKeyHandle)
        {
            // Only 256 and 384 select a curve encoding; any other keySize leaves curve null, and
            // that null goes into CKA_EC_PARAMS as it is.
            byte[] curve = null;
            if (keySize == 256)
                curve = new byte[] { 6, 8, 42, 134, 72, 206, 61, 3, 1, 7 };
            else if (keySize == 384)
            {
                curve = new byte[] { 6, 5, 43, 129, 4, 0, 34 };
            }
            // Specify public key template
            // Note that some token may or may not really support these attributes
            List<ObjectAttribute> publicKeyAttributes = new List<ObjectAttribute>();
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_PUBLIC_KEY));
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_TOKEN, true));
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_PRIVATE, false));
            // Unlike the RSA template, both EC templates name CKK_EC explicitly, and FindKeyObject
            // matches on this key type for its cases 3 and 4.
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_KEY_TYPE, CKK.CKK_EC));
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_LABEL, ckaLabel));
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_ID, ckaId));
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_VERIFY, true));
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_ENCRYPT, true));
            publicKeyAttributes.Add(new ObjectAttribute(CKA.CKA_EC_PARAMS, curve));

            // Specify private key template
            List<ObjectAttribute> privateKeyAttributes = new List<ObjectAttribute>();
            privateKeyAttributes.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_PRIVATE_KEY));
            privateKeyAttributes.Add(new ObjectAttribute(CKA.CKA_TOKEN, true));
            privateKeyAttributes.Add(new ObjectAttribute(CKA.CKA_PRIVATE, true));
            privateKeyAttributes.Add(new ObjectAttribute(CKA.CKA_KEY_TYPE, CKK.CKK_EC));
            privateKeyAttributes.Add(new ObjectAttribute(CKA.CKA_LABEL, ckaLabel));
            privateKeyAttributes.Add(new ObjectAttribute(CKA.CKA_ID, ckaId));
            privateKeyAttributes.Add(new ObjectAttribute(CKA.CKA_SENSITIVE, true));
            privateKeyAttributes.Add(new ObjectAttribute(CKA.CKA_SIGN, true));
            privateKeyAttributes.Add(new ObjectAttribute(CKA.CKA_DECRYPT, true));


            // Specify key generation mechanism
            Mechanism mechanism = new Mechanism(CKM.CKM_EC_KEY_PAIR_GEN);

            // Generate key pair
            session.GenerateKeyPair(mechanism, publicKeyAttributes, privateKeyAttributes, out publicKeyHandle, out privateKeyHandle);
        }

        /// <summary>
        /// Creates a persistent, login-protected AES secret key with the given label and ID; the
        /// handle the session returns is not kept, so the key can be reached again only by
        /// searching, for example on its CKA_ID.
        /// </summary>
        public static void GenerateKey(Session session, string ckaLabel, byte[] ckaId, ulong keySize)
        {
            List<ObjectAttribute> attributes = new List<ObjectAttribute>();
            // Prepare attributes template
            attributes.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_SECRET_KEY));
            attributes.Add(new ObjectAttribute(CKA.CKA_TOKEN, true));
            attributes.Add(new ObjectAttribute(CKA.CKA_PRIVATE, true));
            attributes.Add(new ObjectAttribute(CKA.CKA_KEY_TYPE, CKK.CKK_AES));
            attributes.Add(new ObjectAttribute(CKA.CKA_LABEL, ckaLabel));
            attributes.Add(new ObjectAttribute(CKA.CKA_ID, ckaId));
            attributes.Add(new ObjectAttribute(CKA.CKA_ENCRYPT, true));
            attributes.Add(new ObjectAttribute(CKA.CKA_DECRYPT, true));
            // CKA_VALUE_LEN is measured in bytes for AES, so keySize 32 gives a 256-bit key and 16
            // a 128-bit key.
            attributes.Add(new ObjectAttribute(CKA.CKA_VALUE_LEN, keySize));
            // Specify AES key generation mechanism
            Mechanism mechanism = new Mechanism(CKM.CKM_AES_KEY_GEN);
            // Generate AES key
            session.GenerateKey(mechanism, attributes);
        }

        /// <summary>
        /// Counts matching key objects instead of returning handles, so a result of 0 answers
        /// whether the token already holds a key of that kind.
        /// </summary>
        public static int FindKeyObject(Session session, int keyType)
        {
            /*
             keyType : 
             - 0 : private key
             - 1 : public key
             - 2 : secret key
             - 3 : EC private key
             - 4 : EC public key
             */
            List<ObjectAttribute> searchTemplate = new List<ObjectAttribute>();
            // A keyType outside 0 to 4 adds nothing to the template, and an empty PKCS#11 search
            // template matches every object visible in the session, so the count then covers all
            // objects.
            switch (keyType)
            {
                case 0:
                    searchTemplate.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_PRIVATE_KEY));
                    searchTemplate.Add(new ObjectAttribute(CKA.CKA_KEY_TYPE, CKK.CKK_RSA));
                    break;
                case 1:
                    searchTemplate.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_PUBLIC_KEY));
                    searchTemplate.Add(new ObjectAttribute(CKA.CKA_KEY_TYPE, CKK.CKK_RSA));
                    break;
                case 2:
                    searchTemplate.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_SECRET_KEY));
                    break;
                case 3:
                    searchTemplate.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_PRIVATE_KEY));
                    searchTemplate.Add(new ObjectAttribute(CKA.CKA_KEY_TYPE, CKK.CKK_EC));
                    break;
                case 4:
                    searchTemplate.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_PUBLIC_KEY));
                    searchTemplate.Add(new ObjectAttribute(CKA.CKA_KEY_TYPE, CKK.CKK_EC));
                    break;
            }

            // Find objects
            List<ObjectHandle> foundObjects = session.FindAllObjects(searchTemplate);
            // Only objects the session can see are counted, so private keys are counted only when
            // the user is logged in.
            return foundObjects.Count;
        }

        /// <summary>
        /// Import certificate to Token
        /// </summary>
        /// <param name="Session"></param>
        /// <param name="certificate">Array certificate binary</param>
        /// <returns></returns>
        public static ObjectHandle ImportCertificate(Session session, byte[] certificate, byte[] ID)
        {
            // Load DER-encoded X.509 certificate into .NET X509Certificate instance
            X509CertificateParser certParser = new X509CertificateParser();
            // The bytes must be one DER or PEM certificate that BouncyCastle can parse; the parsed
            // object supplies subject, issuer, serial number and the re-encoded value for the
            // template below.
            X509Certificate x509Cert = certParser.ReadCertificate(certificate);

            // Create instance of .NET System.Security.Cryptography.RSACryptoServiceProvider from RSA key parameters
            AsymmetricKeyParameter key = x509Cert.GetPublicKey();
            // Only RSA certificates pass this check; an EC certificate throws here before anything
            // is written to the token.
            if (key is RsaKeyParameters == false)
                throw new NotSupportedException("Currently only RSA keys are supported");
            RsaKeyParameters publicKey = (RsaKeyParameters)key;
            // The search matches RSA private keys carrying the caller's ID, so the certificate can
            // only be imported after its private key is already on the token.
            List<ObjectAttribute> publicKeySearchAttributes = new List<ObjectAttribute>
            {
                new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_PRIVATE_KEY),
                new ObjectAttribute(CKA.CKA_KEY_TYPE, CKK.CKK_RSA),
                new ObjectAttribute(CKA.CKA_ID, ID)
            };

            List<ObjectHandle> foundPrivateKeyObjects = session.FindAllObjects(publicKeySearchAttributes);
            if (foundPrivateKeyObjects.Count == 0)
                throw new Exception("Corresponding RSA private key not found");
            // If several private keys share the ID, the first handle returned is used.
            ObjectHandle privateKeyObject = foundPrivateKeyObjects[0];

            // Read private key attributes
            // Attribute values var contain valid values only if read result was CKR_OK
            List<CKA> privateKeyAttributesToRead = new List<CKA>
            {
                CKA.CKA_LABEL,
                CKA.CKA_ID
            };
            // Values come back in request order, so index 0 is the label and index 1 is the ID
            // used in the certificate template.
            List<ObjectAttribute> privateKeyAttributes = session.GetAttributeValue(privateKeyObject, privateKeyAttributesToRead);

            // Prepare certificate template
            List<ObjectAttribute> certificateAttributes = new List<ObjectAttribute>
            {
                // Apply relevant common attributes from the private key
                new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_CERTIFICATE),
                new ObjectAttribute(CKA.CKA_TOKEN, true),
                new ObjectAttribute(CKA.CKA_PRIVATE, false),
                new ObjectAttribute(CKA.CKA_MODIFIABLE, false),
                new ObjectAttribute(CKA.CKA_LABEL, privateKeyAttributes[0].GetValueAsString()),

                // Certificate object specific attributes
                new ObjectAttribute(CKA.CKA_CERTIFICATE_TYPE, CKC.CKC_X_509),
                new ObjectAttribute(CKA.CKA_SUBJECT, x509Cert.SubjectDN.GetDerEncoded()),
                new ObjectAttribute(CKA.CKA_ID, privateKeyAttributes[1].GetValueAsByteArray()),
                new ObjectAttribute(CKA.CKA_ISSUER, x509Cert.IssuerDN.GetDerEncoded()),
                new ObjectAttribute(CKA.CKA_SERIAL_NUMBER, x509Cert.SerialNumber.ToByteArrayUnsigned()),
                new ObjectAttribute(CKA.CKA_VALUE, x509Cert.GetEncoded())
            };
            // The certificate is stored public and non-modifiable, with the private key's label
            // and ID, so it can later be read without login and paired with the key by ID.
            return session.CreateObject(certificateAttributes);
        }

        /// <summary>
        /// Copies a .NET certificate that has an exportable RSA private key onto the token as three
        /// objects, a public key, a private key and the certificate, all sharing ckaLabel and
        /// ckaId.
        /// </summary>
        public static void ImportP12(Session session, string ckaLabel, byte[] ckaId, X509Certificate2 certificate)
        {
            X509CertificateParser certParser = new X509CertificateParser();
            // RawData is the certificate's DER encoding, so BouncyCastle parses exactly the bytes
            // the X509Certificate2 was loaded with.
            X509Certificate x509Cert = certParser.ReadCertificate(certificate.RawData);

            // Create instance of .NET System.Security.Cryptography.RSACryptoServiceProvider from RSA key parameters
            AsymmetricKeyParameter key = x509Cert.GetPublicKey();
            if (key is RsaKeyParameters == false)
                throw new NotSupportedException("Currently only RSA keys are supported");
            RsaKeyParameters publicKey = (RsaKeyParameters)key;

            // Prepare public key template
            List<ObjectAttribute> publicKeyAttributesTemplate = new List<ObjectAttribute>()
            {
                new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_PUBLIC_KEY),
                new ObjectAttribute(CKA.CKA_TOKEN, true),
                new ObjectAttribute(CKA.CKA_PRIVATE, false),
                new ObjectAttribute(CKA.CKA_MODIFIABLE, true),
                new ObjectAttribute(CKA.CKA_ENCRYPT, true),
                new ObjectAttribute(CKA.CKA_VERIFY, true),
                new ObjectAttribute(CKA.CKA_VERIFY_RECOVER, true),
                new ObjectAttribute(CKA.CKA_WRAP, true),
                new ObjectAttribute(CKA.CKA_LABEL, ckaLabel),
                new ObjectAttribute(CKA.CKA_ID, ckaId),
                new ObjectAttribute(CKA.CKA_KEY_TYPE, CKK.CKK_RSA),
                new ObjectAttribute(CKA.CKA_MODULUS, publicKey.Modulus.ToByteArrayUnsigned()),
                new ObjectAttribute(CKA.CKA_PUBLIC_EXPONENT, publicKey.Exponent.ToByteArrayUnsigned()),
            };

            // Create instance of BouncyCastle RSA key parameters from PKCS#12 encoded private key
            RsaPrivateCrtKeyParameters privateKey = TransformRSAPrivateKey(certificate.PrivateKey);

            // Prepare private key template
            List<ObjectAttribute> privateKeyAttributesTemplate = new List<ObjectAttribute>
            {
                new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_PRIVATE_KEY),
                new ObjectAttribute(CKA.CKA_TOKEN, true),
                new ObjectAttribute(CKA.CKA_PRIVATE, true),
                new ObjectAttribute(CKA.CKA_LABEL, ckaLabel),
                new ObjectAttribute(CKA.CKA_ID, ckaId),
                new ObjectAttribute(CKA.CKA_MODIFIABLE, true),
                new ObjectAttribute(CKA.CKA_SIGN, true),
                new ObjectAttribute(CKA.CKA_SIGN_RECOVER, true),
                new ObjectAttribute(CKA.CKA_DECRYPT, true),
                new ObjectAttribute(CKA.CKA_KEY_TYPE, CKK.CKK_RSA),
                new ObjectAttribute(CKA.CKA_PUBLIC_EXPONENT, privateKey.PublicExponent.ToByteArrayUnsigned()),
                new ObjectAttribute(CKA.CKA_MODULUS, privateKey.Modulus.ToByteArrayUnsigned()),
                new ObjectAttribute(CKA.CKA_PRIVATE_EXPONENT, privateKey.Exponent.ToByteArrayUnsigned()),
                new ObjectAttribute(CKA.CKA_PRIME_1, privateKey.P.ToByteArrayUnsigned()),
                new ObjectAttribute(CKA.CKA_PRIME_2, privateKey.Q.ToByteArrayUnsigned()),
                new ObjectAttribute(CKA.CKA_EXPONENT_1, privateKey.DP.ToByteArrayUnsigned()),
                new ObjectAttribute(CKA.CKA_EXPONENT_2, privateKey.DQ.ToByteArrayUnsigned()),
                new ObjectAttribute(CKA.CKA_COEFFICIENT, privateKey.QInv.ToByteArrayUnsigned()),
            };

            // Import public key
            session.CreateObject(publicKeyAttributesTemplate);

            // Import private key
            session.CreateObject(privateKeyAttributesTemplate);

            // This must run after the private key is created, because ImportCertificate finds that
            // key by ckaId; the key objects created above stay on the token if this call throws.
            ImportCertificate(session, certificate.RawData, ckaId);
        }

        /// <summary>
        /// Converts a .NET RSA private key into BouncyCastle CRT parameters by exporting all eight
        /// RSA values and rebuilding each as a BigInteger.
        /// </summary>
        public static RsaPrivateCrtKeyParameters TransformRSAPrivateKey(AsymmetricAlgorithm privateKey)
        {
            // The as-cast yields null for any key that is not an RSACryptoServiceProvider, in
            // which case the ExportParameters call throws a NullReferenceException.
            RSACryptoServiceProvider rsa = privateKey as RSACryptoServiceProvider;
            // Passing true requests the private components, which works only when the key was
            // loaded as exportable; otherwise ExportParameters throws a CryptographicException.
            RSAParameters rsaParams = rsa.ExportParameters(true);

            // Each BigInteger is built with sign 1 from the big-endian .NET arrays, so a leading
            // byte such as 0x80 reads as 128 rather than a negative value, and the parameter order
            // matches the constructor: modulus, public exponent, private exponent, P, Q, DP, DQ,
            // InverseQ.
            return new RsaPrivateCrtKeyParameters(new BigInteger(1, rsaParams.Modulus), new BigInteger(1, rsaParams.Exponent), new BigInteger(1, rsaParams.D),
                                                  new BigInteger(1, rsaParams.P), new BigInteger(1, rsaParams.Q), new BigInteger(1, rsaParams.DP),
                                                  new BigInteger(1, rsaParams.DQ), new BigInteger(1, rsaParams.InverseQ));
        }

        /// <summary>
        /// Removes a certificate and its RSA key pair from the token; all three objects are located
        /// first, so if any lookup fails nothing is deleted.
        /// </summary>
        public static void DeleteCertificate(Session session, X509Certificate2 certificate)
        {
            // Load DER-encoded X.509 certificate into .NET X509Certificate instance
            X509CertificateParser certParser = new X509CertificateParser();
            // The re-encoded DER of this certificate is the search value below, so only a
            // certificate stored with the identical bytes is matched.
            X509Certificate x509Cert = certParser.ReadCertificate(certificate.RawData);

            // Prepare search template
            List<ObjectAttribute> certificateSearchAttributes = new List<ObjectAttribute>();
            certificateSearchAttributes.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_CERTIFICATE));
            certificateSearchAttributes.Add(new ObjectAttribute(CKA.CKA_TOKEN, true));

            // Specify certificate type
            certificateSearchAttributes.Add(new ObjectAttribute(CKA.CKA_CERTIFICATE_TYPE, CKC.CKC_X_509));

            // Specify certificate value
            certificateSearchAttributes.Add(new ObjectAttribute(CKA.CKA_VALUE, x509Cert.GetEncoded()));

            // Find X.509 certificates
            List<ObjectHandle> foundX509CertObjects = session.FindAllObjects(certificateSearchAttributes);
            // Exactly one match is required; zero or several identical certificates both raise the
            // same error.
            if (foundX509CertObjects.Count != 1)
                throw new Exception("Certificate not found in token");
            ObjectHandle objectHandle = foundX509CertObjects[0];

            // Create instance of .NET System.Security.Cryptography.RSACryptoServiceProvider from RSA key parameters
            AsymmetricKeyParameter key = x509Cert.GetPublicKey();
            if (key is RsaKeyParameters == false)
                throw new NotSupportedException("Currently only RSA keys are supported");
            RsaKeyParameters publicKey = (RsaKeyParameters)key;   
            //==================================
            // 2. Find public key in HSM
            List<ObjectAttribute> publicKeySearchAttributes = new List<ObjectAttribute>();
            publicKeySearchAttributes.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_PUBLIC_KEY));
            // Public keys are matched by modulus and exponent rather than by CKA_ID, so a key pair
            // with a different ID from the certificate is still found.
            publicKeySearchAttributes.Add(new ObjectAttribute(CKA.CKA_PRIVATE, false));
            publicKeySearchAttributes.Add(new ObjectAttribute(CKA.CKA_KEY_TYPE, CKK.CKK_RSA));

            // Specify public key modulus
            publicKeySearchAttributes.Add(new ObjectAttribute(CKA.CKA_MODULUS, publicKey.Modulus.ToByteArrayUnsigned()));

            // Specify public key public exponent
            publicKeySearchAttributes.Add(new ObjectAttribute(CKA.CKA_PUBLIC_EXPONENT, publicKey.Exponent.ToByteArrayUnsigned()));

            // Find public key
            List<ObjectHandle> foundPublicKeyObjects = session.FindAllObjects(publicKeySearchAttributes);
            // As with the certificate, anything other than exactly one public key aborts the whole
            // deletion before any object is destroyed.
            if (foundPublicKeyObjects.Count != 1)
                throw new Exception("PublicKey not found in Token");
            ObjectHandle publicKeyObject = foundPublicKeyObjects[0];
            //==================================
            // 3. Find private key

            // Prepare search template
            List<ObjectAttribute> privateKeySearchAttributes = new List<ObjectAttribute>();
            // The private key search reuses the certificate's modulus and exponent, so it depends
            // on the token exposing those attributes on private key objects and on the user being
            // logged in.
            privateKeySearchAttributes.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_PRIVATE_KEY));
            privateKeySearchAttributes.Add(new ObjectAttribute(CKA.CKA_KEY_TYPE, CKK.CKK_RSA));

            // Specify key modulus
            privateKeySearchAttributes.Add(new ObjectAttribute(CKA.CKA_MODULUS, publicKey.Modulus.ToByteArrayUnsigned()));

            // Specify public exponent
            privateKeySearchAttributes.Add(new ObjectAttribute(CKA.CKA_PUBLIC_EXPONENT, publicKey.Exponent.ToByteArrayUnsigned()));

            // Find private key
            List<ObjectHandle> foundPrivateKeyObjects = session.FindAllObjects(privateKeySearchAttributes);
            // Exactly one private key is required; after this check all three handles are known
            // and destruction begins.
            if (foundPrivateKeyObjects.Count != 1)
                throw new Exception("Corresponding RSA private key not found");
            ObjectHandle privateKeyObject = foundPrivateKeyObjects[0];

            //Delete it all
            session.DestroyObject(objectHandle);
            // Objects are destroyed in the order certificate, public key, private key; if a later
            // DestroyObject throws, the earlier objects are already gone.
            session.DestroyObject(publicKeyObject);
            session.DestroyObject(privateKeyObject);
        }

        /// <summary>
        /// Returns every X.509 certificate object on the token as an X509Certificate2, in the order
        /// FindAllObjects reports them.
        /// </summary>
        public static List<X509Certificate2> getListCerificate(Session session)
        {
            // Prepare search template
            List<ObjectAttribute> certificateSearchAttributes = new List<ObjectAttribute>();
            certificateSearchAttributes.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_CERTIFICATE));
            certificateSearchAttributes.Add(new ObjectAttribute(CKA.CKA_TOKEN, true));
            certificateSearchAttributes.Add(new ObjectAttribute(CKA.CKA_CERTIFICATE_TYPE, CKC.CKC_X_509));

            // Find X.509 certificates
            List<ObjectHandle> foundX509CertObjects = session.FindAllObjects(certificateSearchAttributes);
            // A token with no certificates throws instead of returning an empty list, so callers
            // see an exception for that case.
            if (foundX509CertObjects.Count == 0)
                throw new Exception("token not certificate");

            List<X509Certificate2> listCER = new List<X509Certificate2>();

            foreach (ObjectHandle objectHandle in foundX509CertObjects)
            {
                List<CKA> certificateAttrReads = new List<CKA>();
                certificateAttrReads.Add(CKA.CKA_VALUE);

                List<ObjectAttribute> certificateAttributes = session.GetAttributeValue(objectHandle, certificateAttrReads);
                // Only CKA_VALUE is requested, so index 0 holds the DER bytes the X509Certificate2
                // is built from; the ID and label are not returned.
                listCER.Add(new X509Certificate2(certificateAttributes[0].GetValueAsByteArray()));
            }
            return listCER;
        }

        /// <summary>
        /// Parse over each certificate in dongle, and loop thru until find correct SN of certificate, then return as X509Certificate2
        /// </summary>
        /// <param name="session"></param>
        /// <param name="SN">Certificate Serial Number</param>
        /// <param name="ID">Certificate ID attr in dongle</param>
        /// <param name="Label">Certificate Label attr in dongle</param>
        /// <returns>X509Certificate2</returns>
        public static X509Certificate2 getCerificateBySN(Session session, string SN, out byte[] ID, out string Label)
        {
            // The out values start as null and an empty string and change only when a certificate
            // with the requested serial number is found.
            ID = null;
            Label = "";
            X509Certificate2 result = null;
            // Prepare search template
            List<ObjectAttribute> certificateSearchAttributes = new List<ObjectAttribute>();
            certificateSearchAttributes.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_CERTIFICATE));
            certificateSearchAttributes.Add(new ObjectAttribute(CKA.CKA_TOKEN, true));
            certificateSearchAttributes.Add(new ObjectAttribute(CKA.CKA_CERTIFICATE_TYPE, CKC.CKC_X_509));

            // Find X.509 certificates
            List<ObjectHandle> listObjectHandle = session.FindAllObjects(certificateSearchAttributes);
            if (listObjectHandle.Count == 0)
                throw new Exception("token not certificate");

            // Certificates are scanned in token order and the first serial match returns at once,
            // so a later duplicate serial number is never seen.
            foreach(ObjectHandle objectHandle in listObjectHandle){
                List<CKA> certificateAttrReads = new List<CKA>();
                certificateAttrReads.Add(CKA.CKA_VALUE);
                certificateAttrReads.Add(CKA.CKA_ID);
                certificateAttrReads.Add(CKA.CKA_LABEL);
                
                // The attribute list comes back in the order requested: index 0 is the DER value,
                // 1 the ID and 2 the label.
                List<ObjectAttribute> certificateAttributes = session.GetAttributeValue(objectHandle, certificateAttrReads);
                X509Certificate2 cert = new X509Certificate2(certificateAttributes[0].GetValueAsByteArray());
                // X509Certificate2.SerialNumber is a hex string, and both sides are lower-cased,
                // so SN "0A1B" matches a stored serial of 0a1b.
                if (cert.SerialNumber.ToLower() == SN.ToLower())
                {
                    ID = certificateAttributes[1].GetValueAsByteArray();
                    Label = certificateAttributes[2].GetValueAsString();
                    return cert;
                }
            }

            // Reached only when no serial number matched, so the method returns null while ID
            // stays null and Label stays empty.
            return result;

        }


        /// <summary>
        /// Builds the DER DigestInfo structure that PKCS#1 v1.5 RSA signing wraps around a hash: a
        /// SEQUENCE of an AlgorithmIdentifier and the hash as an OCTET STRING.
        /// </summary>
        public static byte[] CreateDigestInfo(byte[] hash, string hashOid)
        {
            // hashOid is a dotted-decimal string; the hash length is not checked against the
            // algorithm it names.
            DerObjectIdentifier oid = new DerObjectIdentifier(hashOid);
            AlgorithmIdentifier algId = new AlgorithmIdentifier(oid, DerNull.Instance);
            // The algorithm parameters are an explicit DER NULL, the form that encoding rule uses
            // for common hash algorithms.
            DigestInfo digestInfo = new DigestInfo(algId, hash);
            return digestInfo.GetDerEncoded();
        }

        /// <summary>
        /// Delete Object In Token by Id
        /// </summary>
        /// <param name="Session">Session of Token</param>
        /// <param name="Id">Id of Object</param>
        public static void DeleteObjectById(Session session, byte[] Id)
        {
            // The template holds only CKA_ID, so it matches objects of every class, including keys
            // and certificates, that carry this ID.
            List<ObjectAttribute> objectSearchAttributes = new List<ObjectAttribute>();
            objectSearchAttributes.Add(new ObjectAttribute(CKA.CKA_ID, Id));
            
            List<ObjectHandle> listObjectHandle = session.FindAllObjects(objectSearchAttributes);
            // A missing ID raises an exception instead of doing nothing, so callers can tell a
            // delete from a no-op.
            if (listObjectHandle.Count == 0)
            {
                throw new Exception("Not found Object By ID");
            }
            else
            {
                // Every match is destroyed one by one; if a DestroyObject call throws partway, the
                // objects already destroyed stay deleted.
                for (int i = 0; i < listObjectHandle.Count; i++)
                {
                    session.DestroyObject(listObjectHandle[i]);
                }
            }
        }

        /// <summary>
        /// Turns a PKCS#11 error into a Vietnamese user-facing message chosen by its return code.
        /// </summary>
        public static string ConvertPkcs11Exception(Pkcs11Exception ex)
        {
            string result = string.Empty;
            // A null exception gives an empty string rather than throwing.
            if (ex == null)
                return "";
            // The known codes include incorrect or locked PIN, removed device, out of memory,
            // closed session, device error, unsupported function and already logged in; only the
            // unsupported-function case also names the failing method.
            switch (ex.RV)
            {
                case CKR.CKR_PIN_INCORRECT:
                    result = "Mã PIN không chính xác";
                    break;
                case CKR.CKR_DEVICE_REMOVED:
                    result = "Thiết bị đã bị rút ra";
                    break;
                case CKR.CKR_DEVICE_MEMORY:
                    result = "Thiết bị không đủ bộ nhớ";
                    break;
                case CKR.CKR_SESSION_CLOSED:
                    result = "phiên đăng nhập đã bị đóng";
                    break;
                case CKR.CKR_PIN_LOCKED:
                    result = "Mã PIN đã bị khóa";
                    break;
                case CKR.CKR_DEVICE_ERROR:
                    result = "Thiết bị lỗi";
                    break;
                case CKR.CKR_FUNCTION_NOT_SUPPORTED:
                    result = "Thiết bị không hỗ trợ FUNCTION : " + ex.Method;
                    break;
                case CKR.CKR_USER_ALREADY_LOGGED_IN:
                    result = "Thiết bị đã được đăng nhập";
                    break;
                // Any other return code falls through to a generic message that appends the method
                // name and the CKR enum name, for example a text ending in the method name
                // followed by CKR_TOKEN_NOT_PRESENT.
                default:
                    result = "Lỗi không xác định : " + ex.Method + " : " + ex.RV.ToString();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Produces a string of length decimal digits drawn from a cryptographic random generator;
        /// a length of zero or less returns an empty string.
        /// </summary>
        public static string randomPasscode(int length)
        {
            // The digits are listed with 0 last, so a byte remainder of 0 maps to '1' and 9 maps
            // to '0'; every digit still appears exactly once.
            string validChars = "1234567890";
            StringBuilder result = new StringBuilder();
            using (RNGCryptoServiceProvider random = new RNGCryptoServiceProvider())
            {
                byte[] buffer = new byte[1];
                // The post-decrement runs the loop exactly length times, for example three passes
                // for length 3.
                while (0 < length--)
                {
                    // Bytes from 250 to 255 are rejected and redrawn, because 250 is a multiple of
                    // 10; each digit then comes from exactly 25 of the accepted byte values and
                    // all ten are equally likely.
                    do
                    {
                        random.GetBytes(buffer);
                    } while (buffer[0] >= 250);
                    // The accepted byte picks a digit by remainder, for example byte 137 gives 137
                    // % 10 = 7 and validChars[7] is '8'.
                    result.Append(validChars[buffer[0] % validChars.Length]);
                }
            }
            // The generator is disposed by the using block before the digits are returned.
            return result.ToString();
        }
    }
}
