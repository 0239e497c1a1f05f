using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Xunit;

namespace fisca.Tests
{
    /// <summary>
    /// The tray program: its start and token watcher, the tray click, the update check and update
    /// service, the installer, the log files and the tax code rule of the notices.
    /// </summary>
    [Collection("stand-ins")]
    public class ProgramTests
    {
        /// <summary>
        /// Start of the update question; several tests find it by prefix or substring.
        /// </summary>
        private const string UpdateQuestion = "Đã có bản cập nhật";
        private readonly StandIns standIns;

        public ProgramTests(StandIns standIns)
        {
            this.standIns = standIns;
        }

        [Fact]
        public void Start_ShowsTheNoticeHighestOrderFirstAndTheWatcherTakesTheToken()
        {
            Main main = null;
            int questions = 0;
            // Application.Run keeps the message loop going until main closes, and every dialog
            // raised meanwhile goes through the callback.
            List<string> seen = Dialogs.Run(() => Application.Run(main = new Main(false)), form =>
            {
                // Mono drops a close while a dialog disables the form, so it is tried until it holds.
                if (Dialogs.Text(form)?.StartsWith(UpdateQuestion) == true && ++questions == 2)
                    main.BeginInvoke(new Action(() => new Timer { Interval = 100, Enabled = true }.Tick += (s, e) => main.Close()));
                // Only the second update question arms the closing timer, so the notices shown
                // after the first one are collected before the form goes; every dialog itself is
                // dismissed with Cancel.
                form.DialogResult = DialogResult.Cancel;
                return true;
            });

            Assert.Contains(UpdateQuestion, seen[0]);
            // The High order notice must come before the Low order one in the second dialog: its
            // index must lie between 0 and that of Low order, and a missing High order (-1) also
            // fails.
            Assert.InRange(seen[1].IndexOf("High order"), 0, seen[1].IndexOf("Low order"));
            // High order appears in two dialogs in all.
            Assert.Equal(2, seen.Count(s => s.Contains("High order")));
            // By now the watcher has stored the fixture's serial, version V4 and an open session
            // in Globals.
            Assert.Equal(standIns.Serial, Globals.Instance.sntoken);
            Assert.Equal("V4", Globals.Instance.versiontoken);
            Assert.NotNull(Globals.Instance.sessionCurrent);
        }

        [Fact]
        public void TrayClick_OpensTheTokenWindowOnlyWithAToken()
        {
            // GetUninitializedObject makes a Main without running its constructor, so no update
            // check or watcher starts; its fields keep their default values.
            Main main = (Main)FormatterServices.GetUninitializedObject(typeof(Main));
            Action click = () => typeof(Main).GetMethod("NotifyIcon1_MouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { null, null });
            // With no session in Globals the click only shows the unplugged-token message,
            // answered OK.
            Globals.Instance.sessionCurrent = null;
            Assert.Contains("Token không được cắm vào", Dialogs.Run(click, Dialogs.Answer(DialogResult.OK)).Single());

            Globals.Instance.sessionCurrent = standIns.Session;
            Globals.Instance.sntoken = standIns.Serial;
            Globals.Instance.versiontoken = "V4";
            string[] shown = null;
            // The callback returns false while the serial box is still empty; once it holds text,
            // the three values are kept and sntoken is cleared.
            Dialogs.Run(click, form =>
            {
                shown = new[] { "txt_info_serial", "txt__info_version", "txt_info_name" }.Select(name => Dialogs.Text(form, name)).ToArray();
                if (shown[0] == "") return false;
                Globals.Instance.sntoken = string.Empty;
                return true;
            });
            // The window shows the serial and version from Globals and the token's name.
            Assert.Equal(new[] { standIns.Serial, "V4", "Token Orbis CA" }, shown);
        }

        [Fact]
        public void CheckUpdate_AsksForANewerVersionAndDownloadsIt()
        {
            // The installer is deleted first, so finding it afterwards proves this run downloaded
            // it.
            string installer = Path.Combine(Path.GetTempPath(), "NORLELIO CA", "NORLELIO_Installer.exe");
            if (File.Exists(installer)) File.Delete(installer);
            // The day's log file holds lines from every test, so only lines written after this
            // count are examined.
            int logged = Log("Token-log-").Length;

            // Yes to the update question starts the download into the temp folder.
            Assert.Contains(UpdateQuestion, Dialogs.Run(() => new Main(false), Dialogs.Answer(DialogResult.Yes))[0]);
            Assert.Equal("installer stand-in, version 2.3.4.5\n", File.ReadAllText(installer));
            // The stand-in installer is unsigned: the signature check (wintrust, Windows only) stops it before the launch.
            string[] lines = Log("Token-log-").Skip(logged).ToArray();
            Assert.Contains(lines, line => line.Contains("] [checkUpdate] Exception: ") && line.Contains("wintrust"));
            Assert.DoesNotContain(lines, line => line.Contains("No signed-in user's desktop"));

            string[] panel = null;
            standIns.InTokenWindow(window => panel = new[] { "lb_cn_vercurent", "lb_cn_versionserver", "lb_cn_trangthai" }.Select(name => Dialogs.Text(window, name)).ToArray(), Dialogs.Answer(DialogResult.Cancel));
            Assert.Equal(new[] { BSInfo.AppVersion, "2.3.4.5", "Cần cập nhật phiên bản mới" }, panel);

            standIns.EditData(d => d["version"] = BSInfo.AppVersion);
            try
            {
                Assert.Contains("High order", Dialogs.Run(() => new Main(false), Dialogs.Answer(DialogResult.Yes)).Single());
            }
            finally
            {
                standIns.EditData(d => d["version"] = "2.3.4.5");
            }
        }

        [Fact]
        public void Logs_AppendTimedLinesToTheDaysFiles()
        {
            // The same checks run for the ordinary log and the error log, each paired with its
            // file prefix.
            foreach (var (write, name) in new (Func<string, bool>, string)[] { (BSInfo.WriteLog, "Token-log-"), (BSInfo.WriteLogError, "Token-log-error-") })
            {
                // GUIDs make the lines unique in a file shared by every run of the day.
                string first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString();
                Assert.True(write(first) && write(second));
                string[] lines = Log(name);
                // A line is a bracketed HH:mm:ss time, a space and the text, and the first GUID
                // appears exactly once.
                Assert.Matches(@"^\[\d\d:\d\d:\d\d\] " + first + "$", lines.Single(line => line.Contains(first)));
                Assert.Contains(lines, line => line.EndsWith("] " + second));
            }
        }

        private static string[] Log(string name)
        {
            // The file name is the prefix, today's day, month and year joined by dashes, then
            // .log; a missing file reads as no lines.
            string file = Path.Combine(Path.GetTempPath(), name + DateTime.Now.ToString("dd-MM-yyyy") + ".log");
            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }

        [Fact]
        public void DownloadCurrentVersionInfo_ReadsTheProvidersVersion()
        {
            BS.Instance.DownloadCurrentVersionInfo();
            Assert.Equal("2.3.4.5", BS.Instance.CurrentVersionInfo.Version);
            // The download URL is built on ApiFunction.SERVER.
            Assert.Equal(ApiFunction.SERVER + "download/Test_Installer.exe", BS.Instance.CurrentVersionInfo.DownloadUrl);

            string server = ApiFunction.SERVER;
            ApiFunction.SERVER = "http://127.0.0.1:9/";
            try
            {
                Assert.Throws<InternetFaildException>(() => BS.Instance.DownloadCurrentVersionInfo());
            }
            finally
            {
                ApiFunction.SERVER = server;
            }
        }

        [Fact]
        public void RestfulAPIUpdate_RoundTrips()
        {
            // The server echoes the RequestID and returns code 0 with its version in
            // ResponseMessage.
            ResponseModel response = RestfulAPIUpdate.Call(new RequestModel { RequestID = "update-1" });
            Assert.Equal(0, response.ResponseCode);
            Assert.Equal("update-1", response.RequestID);
            Assert.Equal("2.3.4.5", response.ResponseMessage);
        }

        [Fact]
        public void Installer_AddsAndRemovesTheAutostartEntry()
        {
            // installutil is given the assembly that holds InstallerClass.
            string exe = typeof(InstallerClass).Assembly.Location;
            string home = Path.Combine(standIns.Dir, "home");
            // Mono keeps the CurrentUser registry as files under HOME, so a temporary HOME
            // isolates the Run entry the installer writes.
            string values = Path.Combine(home, ".mono/registry/CurrentUser/software/microsoft/windows/currentversion/run/values.xml");
            Directory.CreateDirectory(home);
            InstallUtil(home, exe);
            // Installing adds a fisca_cerid value naming the program path; /u removes it again.
            Assert.Contains("name=\"fisca_cerid\"", File.ReadAllText(values));
            Assert.Contains(exe, File.ReadAllText(values));
            InstallUtil(home, exe, "/u");
            Assert.DoesNotContain("fisca_cerid", File.ReadAllText(values));
        }

        /// <summary>
        /// Runs Mono's installutil through env, which sets the working folder and HOME; options
        /// such as /u go before the file name.
        /// </summary>
        private static void InstallUtil(string home, string exe, params string[] options)
        {
            // installutil takes an argument that starts with '/' as an option, so the program is
            // named from its own folder.
            StandIns.Run("env", new[] { "-C", Path.GetDirectoryName(exe), "HOME=" + home, "mono", "/usr/lib/mono/4.5/installutil.exe" }
                .Concat(options).Concat(new[] { Path.GetFileName(exe) }).ToArray());
        }

        /// <summary>
        /// Each subject yields the digits after MST:, CCCD: or CMND:, wherever that attribute sits
        /// in the subject; a subject with none of them gives an empty string.
        /// </summary>
        [Theory]
        [InlineData("CN=A, UID=MST:0101234567", "0101234567")]
        [InlineData("CN=B, OID.0.9.2342.19200300.100.1.1=CCCD:001099000123", "001099000123")]
        [InlineData("CMND:123456789, CN=C", "123456789")]
        [InlineData("CN=D, O=E", "")]
        public void GetMST_TakesTheCodeAfterItsPrefix(string subject, string code)
        {
            // Main and MainProcess each have a private GetMST, and both must give the same code;
            // the forms are made without constructors because only the method is needed.
            foreach (System.Type type in new[] { typeof(Main), typeof(MainProcess) })
            {
                object form = FormatterServices.GetUninitializedObject(type);
                Assert.Equal(code, type.GetMethod("GetMST", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { subject }));
            }
        }
    }
}
