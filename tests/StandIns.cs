using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Net.Pkcs11Interop.HighLevelAPI;
using Newtonsoft.Json.Linq;
using Xunit;

namespace fisca.Tests
{
    /// <summary>
    /// For the whole run: a SoftHSM token of its own behind the token shim, and the provider
    /// stand-in on a free 127.0.0.1 port with the tests' data file; the program's two settings
    /// point at them. Tests leave the token logged out with UserPin.
    /// </summary>
    public sealed class StandIns : IDisposable
    {
        public const string UserPin = "123456";
        public const string SoPin = "12345678";
        public static readonly string Root = FindRoot();
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "fisca-tests-" + Guid.NewGuid().ToString("N"));
        public readonly string Serial;
        public readonly string Driver;
        public readonly Session Session;
        private readonly Process server;

        public StandIns()
        {
            Directory.CreateDirectory(Dir);
            Serial = Run("bash", Path.Combine(Root, "stubs", "token", "setup.sh"), Dir).Trim();
            Environment.SetEnvironmentVariable("SOFTHSM2_CONF", Path.Combine(Dir, "softhsm2.conf"));
            File.Copy(Path.Combine(Root, "tests", "data.json"), DataPath);

            server = Process.Start(new ProcessStartInfo("python3", Args(Server, "serve", "--port", "0", "--data", DataPath, "--state", StatePath))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            string address = server.StandardOutput.ReadLine().Split(' ').Last();
            ApiFunction.SERVER = address;
            ApiFunction.DOMAIN = address + "api/";

            TokenVersionSettings.DRIVER_FOLDER = Path.Combine(Dir, "drivers") + "/";
            foreach (Token token in TokenVersionSettings.tokens)
                token.dllName = TokenVersionSettings.DRIVER_FOLDER + Path.GetFileName(token.dllName.Replace('\\', '/'));
            Driver = TokenVersionSettings.tokens.Last().dllName;
            Session = new Pkcs11(Driver, true).GetSlotList(true)[0].OpenSession(false);
        }

        public static string Server => Path.Combine(Root, "stubs", "server", "server.py");
        public string DataPath => Path.Combine(Dir, "data.json");
        public string StatePath => Path.Combine(Dir, "state.json");

        public JObject State => JObject.Parse(File.ReadAllText(StatePath));

        /// <summary>Changes the provider's data while it runs.</summary>
        public void EditData(Action<JObject> edit)
        {
            JObject data = JObject.Parse(File.ReadAllText(DataPath));
            edit(data);
            File.WriteAllText(DataPath, data.ToString());
        }

        /// <summary>A certificate the provider issued to the account, with its key, imported as the program does.</summary>
        public X509Certificate2 ImportIssued(string account, string password)
        {
            ResponseModel response = RestfulAPI.Call(ApiFunction.GEN_KEY_FSMS_CORECA, new RequestModel { username = account, password = password, SNToken = Serial });
            X509Certificate2 cert = new X509Certificate2(Convert.FromBase64String(response.Data), password, X509KeyStorageFlags.Exportable);
            Assert.True(TokenHeper.loginUser(Session, UserPin, out string err), err);
            try
            {
                Helpers.ImportP12(Session, cert.SerialNumber, Session.GenerateRandom(20), cert);
            }
            finally
            {
                TokenHeper.logout(Session);
            }
            return cert;
        }

        public static string Args(params string[] args) => string.Join(" ", args.Select(a => "\"" + a + "\""));

        public static string Run(string file, params string[] args)
        {
            using (Process p = Process.Start(new ProcessStartInfo(file, Args(args)) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, file + " failed: " + output);
                return output;
            }
        }

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        public void Dispose()
        {
            server.Kill();
            Directory.Delete(Dir, true);
        }
    }

    [CollectionDefinition("stand-ins")]
    public class StandInsCollection : ICollectionFixture<StandIns> { }
}
