using System.IO;
using Xunit;

namespace Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Initialize_creates_folder()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            new NorvaNix.Initialize(dir);
            Assert.True(Directory.Exists(dir));
        }
    }
}
