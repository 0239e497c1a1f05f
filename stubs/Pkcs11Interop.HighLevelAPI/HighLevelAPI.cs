// Stand-in for the older Pkcs11Interop high-level API (Pkcs11, Slot, Session, ObjectHandle,
// ObjectAttribute, Mechanism) that the program was written against. Every call hands on to
// Pkcs11Interop 5.3.0; no PKCS#11 logic lives here.
using System;
using System.Collections.Generic;
using System.Linq;
using Net.Pkcs11Interop.Common;

namespace Net.Pkcs11Interop.HighLevelAPI
{
    public class Pkcs11 : IDisposable
    {
        internal static readonly Pkcs11InteropFactories Factories = new Pkcs11InteropFactories();
        private readonly IPkcs11Library library;

        public Pkcs11(string libraryPath, bool useOsLocking)
        {
            library = Factories.Pkcs11LibraryFactory.LoadPkcs11Library(Factories, libraryPath, useOsLocking ? AppType.MultiThreaded : AppType.SingleThreaded, InitType.WithFunctionList);
        }

        public List<Slot> GetSlotList(bool tokenPresent)
        {
            return library.GetSlotList(tokenPresent ? SlotsType.WithTokenPresent : SlotsType.WithOrWithoutTokenPresent).Select(s => new Slot(s)).ToList();
        }

        public void WaitForSlotEvent(bool dontBlock, out bool eventOccured, out ulong slotId)
        {
            library.WaitForSlotEvent(dontBlock ? WaitType.NonBlocking : WaitType.Blocking, out eventOccured, out slotId);
        }

        public void Dispose()
        {
            library.Dispose();
        }
    }

    public class Slot
    {
        private readonly ISlot slot;

        internal Slot(ISlot slot)
        {
            this.slot = slot;
        }

        public ITokenInfo GetTokenInfo()
        {
            return slot.GetTokenInfo();
        }

        public Session OpenSession(bool readOnly)
        {
            return new Session(slot.OpenSession(readOnly ? SessionType.ReadOnly : SessionType.ReadWrite));
        }
    }

    /// <summary>
    /// Session does not implement IDisposable here, unlike the class of the older high-level API,
    /// whose Dispose closes the session; a session opened through Slot.OpenSession is never closed
    /// by this wrapper.
    /// </summary>
    public class Session
    {
        private readonly ISession session;

        internal Session(ISession session)
        {
            this.session = session;
        }

        private static List<IObjectAttribute> Unwrap(List<ObjectAttribute> attributes)
        {
            return attributes.Select(a => a.Attribute).ToList();
        }

        public void Login(CKU userType, string pin) { session.Login(userType, pin); }

        public void Logout() { session.Logout(); }

        public void InitPin(string userPin) { session.InitPin(userPin); }

        public void SetPin(string oldPin, string newPin) { session.SetPin(oldPin, newPin); }

        public byte[] GenerateRandom(int length) { return session.GenerateRandom(length); }

        public List<ObjectHandle> FindAllObjects(List<ObjectAttribute> attributes)
        {
            return session.FindAllObjects(Unwrap(attributes)).Select(h => new ObjectHandle(h)).ToList();
        }

        public List<ObjectAttribute> GetAttributeValue(ObjectHandle objectHandle, List<CKA> attributes)
        {
            return session.GetAttributeValue(objectHandle.Handle, attributes).Select(a => new ObjectAttribute(a)).ToList();
        }

        public ObjectHandle CreateObject(List<ObjectAttribute> attributes)
        {
            return new ObjectHandle(session.CreateObject(Unwrap(attributes)));
        }

        public void DestroyObject(ObjectHandle objectHandle) { session.DestroyObject(objectHandle.Handle); }

        public ObjectHandle GenerateKey(Mechanism mechanism, List<ObjectAttribute> attributes)
        {
            return new ObjectHandle(session.GenerateKey(mechanism.Value, Unwrap(attributes)));
        }

        public void GenerateKeyPair(Mechanism mechanism, List<ObjectAttribute> publicKeyAttributes, List<ObjectAttribute> privateKeyAttributes, out ObjectHandle publicKeyHandle, out ObjectHandle privateKeyHandle)
        {
            session.GenerateKeyPair(mechanism.Value, Unwrap(publicKeyAttributes), Unwrap(privateKeyAttributes), out IObjectHandle publicKey, out IObjectHandle privateKey);
            publicKeyHandle = new ObjectHandle(publicKey);
            privateKeyHandle = new ObjectHandle(privateKey);
        }
    }

    public class ObjectHandle
    {
        internal readonly IObjectHandle Handle;

        internal ObjectHandle(IObjectHandle handle)
        {
            Handle = handle;
        }
    }

    public class ObjectAttribute
    {
        internal readonly IObjectAttribute Attribute;

        internal ObjectAttribute(IObjectAttribute attribute) { Attribute = attribute; }

        public ObjectAttribute(CKA type, CKO value) : this(Pkcs11.Factories.ObjectAttributeFactory.Create(type, value)) { }

        public ObjectAttribute(CKA type, CKK value) : this(Pkcs11.Factories.ObjectAttributeFactory.Create(type, value)) { }

        public ObjectAttribute(CKA type, CKC value) : this(Pkcs11.Factories.ObjectAttributeFactory.Create(type, value)) { }

        public ObjectAttribute(CKA type, bool value) : this(Pkcs11.Factories.ObjectAttributeFactory.Create(type, value)) { }

        public ObjectAttribute(CKA type, ulong value) : this(Pkcs11.Factories.ObjectAttributeFactory.Create(type, value)) { }

        public ObjectAttribute(CKA type, string value) : this(Pkcs11.Factories.ObjectAttributeFactory.Create(type, value)) { }

        public ObjectAttribute(CKA type, byte[] value) : this(Pkcs11.Factories.ObjectAttributeFactory.Create(type, value)) { }

        public byte[] GetValueAsByteArray() { return Attribute.GetValueAsByteArray(); }

        public string GetValueAsString() { return Attribute.GetValueAsString(); }
    }

    public class Mechanism
    {
        internal readonly IMechanism Value;

        public Mechanism(CKM type)
        {
            Value = Pkcs11.Factories.MechanismFactory.Create(type);
        }
    }
}
