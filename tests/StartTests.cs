using Xunit;

namespace ValroNia.Tests
{
    [Collection("app")]
    public class StartTests(DataServer server)
    {
        [Fact]
        public void EnterWithoutStateAsksForOne()
        {
            var output = server.Start(null, "tap Enter", "tap OK", "show");
            Assert.Contains("Selection of a State before Entering Application is required", output);
            Assert.DoesNotContain("-- popup", output.Split("> show")[1]);
        }

        [Fact]
        public void HelpOpensAndBackReturns()
        {
            var output = server.Start(null, "tap Need Help? Click Here", "back");
            Assert.Contains("== HelpForm", output);
            Assert.EndsWith("Version - 1.0.0", output.Split("> back")[1].Trim());
        }
    }
}
