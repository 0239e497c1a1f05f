using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;

namespace fisca.Tests
{
    /// <summary>
    /// Jobs 13 and 16, the update service of job 18, and the tax code rule of the notices.
    /// </summary>
    [Collection("stand-ins")]
    public class ProgramTests
    {
        private readonly StandIns standIns;

        public ProgramTests(StandIns standIns)
        {
            this.standIns = standIns;
        }

        [Fact]
        public void DownloadCurrentVersionInfo_ReadsTheProvidersVersion()
        {
            BS.Instance.DownloadCurrentVersionInfo();
            Assert.Equal("2.3.4.5", BS.Instance.CurrentVersionInfo.Version);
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
            ResponseModel response = RestfulAPIUpdate.Call(new RequestModel { RequestID = "update-1" });
            Assert.Equal(0, response.ResponseCode);
            Assert.Equal("update-1", response.RequestID);
            Assert.Equal("2.3.4.5", response.ResponseMessage);
        }

        [Fact]
        public void Installer_AddsAndRemovesTheAutostartEntry()
        {
            string exe = typeof(InstallerClass).Assembly.Location;
            string home = Path.Combine(standIns.Dir, "home");
            string values = Path.Combine(home, ".mono/registry/CurrentUser/software/microsoft/windows/currentversion/run/values.xml");
            Directory.CreateDirectory(home);
            InstallUtil(home, exe);
            Assert.Contains("name=\"fisca_cerid\"", File.ReadAllText(values));
            Assert.Contains(exe, File.ReadAllText(values));
            InstallUtil(home, exe, "/u");
            Assert.DoesNotContain("fisca_cerid", File.ReadAllText(values));
        }

        private static void InstallUtil(string home, string exe, string option = null)
        {
            // installutil takes an argument that starts with '/' as an option, so the program is
            // named from its own folder.
            ProcessStartInfo info = new ProcessStartInfo("mono", "/usr/lib/mono/4.5/installutil.exe " + option + " " + Path.GetFileName(exe))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Path.GetDirectoryName(exe)
            };
            info.EnvironmentVariables["HOME"] = home;
            using (Process p = Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, output);
            }
        }

        [Theory]
        [InlineData("CN=A, UID=MST:0101234567", "0101234567")]
        [InlineData("CN=B, OID.0.9.2342.19200300.100.1.1=CCCD:001099000123", "001099000123")]
        [InlineData("CMND:123456789, CN=C", "123456789")]
        [InlineData("CN=D, O=E", "")]
        public void GetMST_TakesTheCodeAfterItsPrefix(string subject, string code)
        {
            foreach (System.Type type in new[] { typeof(Main), typeof(MainProcess) })
            {
                object form = FormatterServices.GetUninitializedObject(type);
                Assert.Equal(code, type.GetMethod("GetMST", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { subject }));
            }
        }
    }
}
