using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace fisca.Tests
{
    public class ModelTests
    {
        [Fact]
        public void MyObjectComparer_PutsHighestOrderFirst()
        {
            List<Message> messages = new List<Message>
            {
                new Message { Id = 1, order = 2 },
                new Message { Id = 2, order = 9 },
                new Message { Id = 3, order = 5 },
            };
            messages.Sort(new MyObjectComparer());
            Assert.Equal(new[] { 2, 3, 1 }, messages.Select(m => m.Id));
        }

        [Fact]
        public void RequestModel_IsStampedWithMachineDetailsFromGlobals()
        {
            Globals.Instance.LoadGlobals();
            Parameter p = new RequestModel().Parameter;
            Assert.Equal(BSInfo.AppVersion, p.VersionApp);
            Assert.NotEmpty(p.VersionApp);
            Assert.Equal(Globals.Instance.MAC, p.MAC);
            Assert.Equal(Globals.Instance.OS, p.OS);
            Assert.Equal(Globals.Instance.CHIP, p.CHIP);
            Assert.Equal(Globals.Instance.RAM, p.RAM);
            Assert.Equal(Globals.Instance.UUIDHardware, p.UuidHardware);
        }
    }
}
