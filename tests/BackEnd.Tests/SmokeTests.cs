using System.Windows.Forms;
using Xunit;

namespace BackEnd.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void FormOpens()
        {
            using (var f = new Form()) { f.Show(); Assert.True(f.Visible); }
        }
    }
}
