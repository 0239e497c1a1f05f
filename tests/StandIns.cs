using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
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
            Session = new Pkcs11(TokenVersionSettings.tokens.Last().dllName, true).GetSlotList(true)[0].OpenSession(false);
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

        public List<X509Certificate2> Certificates() => TokenHeper.getListCerificate(Session, out _) ?? new List<X509Certificate2>();

        /// <summary>
        /// Runs a job in the token window (MainProcess) as a click in it would, with this token in
        /// Globals; the window closes as the program closes it when the token goes, and the token is
        /// logged out after.
        /// </summary>
        public List<string> InTokenWindow(Action<MainProcess> job, Func<Form, bool> answer)
        {
            Globals.Instance.sessionCurrent = Session;
            Globals.Instance.sntoken = Serial;
            Globals.Instance.versiontoken = "V4";
            try
            {
                return Dialogs.Run(() =>
                {
                    MainProcess window = new MainProcess();
                    Exception error = null;
                    window.Shown += (sender, e) =>
                    {
                        try { job(window); } catch (Exception ex) { error = ex; }
                        Globals.Instance.sntoken = string.Empty;
                    };
                    window.ShowDialog();
                    if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
                }, form => !(form is MainProcess) && answer(form));
            }
            finally
            {
                TokenHeper.logout(Session);
            }
        }

        /// <summary>"Sinh khóa Online" with the fields filled as a user would.</summary>
        public static void GenOnline(MainProcess window, string account, string password)
        {
            Dialogs.Fill(window, "txt_genonl_tk", account);
            Dialogs.Fill(window, "txt_genonl_mk", password);
            Dialogs.Fill(window, "txt_genonl_mktoken", UserPin);
            typeof(MainProcess).GetMethod("process_genonl", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, null);
        }

        /// <summary>Loads a certificate the provider issues to the account through "Sinh khóa Online", answering Yes, and returns it.</summary>
        public X509Certificate2 LoadOnline(string account, string password, out List<string> seen)
        {
            List<X509Certificate2> before = Certificates();
            seen = InTokenWindow(window => GenOnline(window, account, password), Dialogs.Answer(DialogResult.Yes));
            return Certificates().Single(c => !before.Any(b => b.Thumbprint == c.Thumbprint));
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
