using Xunit;

namespace PrileTro.Tests
{
    public class WizardTests
    {
        [Fact]
        public void Placeholder() { }
    }
}
