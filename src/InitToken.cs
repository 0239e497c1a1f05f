/*
 * Finds a PKCS#11 token by trying each configured library in turn, opens a session on the slot
 * Helpers.FindSlot returns and logs a user in. IninSession must return true before login is
 * called, because login uses the session it stores. Token errors are reported through lastError
 * rather than thrown.
 */
using Net.Pkcs11Interop.Common;
using Net.Pkcs11Interop.HighLevelAPI;
using System;
using System.Collections.Generic;
using System.IO;

namespace fisca
{
	public class InitToken : IDisposable
	{
		private List<Token> tokens = TokenVersionSettings.tokens;
		public Net.Pkcs11Interop.HighLevelAPI.Session session;
		public string SN = null;
		public string tokenVersion;
		public string lastError = null;

		public bool IninSession()
		{
            // Detect token
            lastError = "Token không được cắm";
			try
			{
                // Libraries are tried in list order, and one whose file is missing or that yields
                // no slot is skipped. The preset message stays only if no library answers, while
                // any exception ends the search at that library.
                for (int i = 0; i<tokens.Count; i++)
                {
                    string pkcs11LibraryPath = tokens[i].dllName;
                    if (File.Exists(pkcs11LibraryPath))
                    {                        
                        Pkcs11 pkcs11 = new Pkcs11(pkcs11LibraryPath, true);
						
                        // Find first slot
                        Slot slot = Helpers.FindSlot(pkcs11);
                        if (slot != null)
                        {
                            SN = slot.GetTokenInfo().SerialNumber;
							tokenVersion = tokens[i].ver.ToString();
                            // SN and tokenVersion are assigned before OpenSession, so if it throws
                            // they keep this token's values even though false is returned.
                            session = slot.OpenSession(false);
                            return true;
						}
					}
                } 
			}
			catch (Pkcs11Exception ex)
			{
                lastError = Helpers.ConvertPkcs11Exception(ex);
            }
			catch (Exception ex)
			{
                lastError = ex.Message;
            }
			return false;
		}

		public bool login(string pin)
		{
			try
			{
				session.Login(CKU.CKU_USER, pin);
				return true;
			}
			catch (Pkcs11Exception ex)
            {
				// Đã login
				if (ex.RV == CKR.CKR_USER_ALREADY_LOGGED_IN)
					return true;
				// Other token errors become text through Helpers.ConvertPkcs11Exception, and
				// exceptions of other types are not caught here and reach the caller.
				lastError = Helpers.ConvertPkcs11Exception(ex);
			}
			return false;
		}

		public void Dispose()
		{
			// Only finalization is suppressed, and session is not closed here.
			GC.SuppressFinalize(this);
		}
	}
}
