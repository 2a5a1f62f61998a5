/*
 * Checks the enum helpers that turn members into display text, and the connection exception
 * hierarchy together with its logger. LicenceKind mixes members whose description and tool-tip
 * attributes point at TestTexts resources with one member that has no attributes. The first test
 * therefore covers resolved resource text, a missing key shown in brackets, and the fallback to
 * the member name. The second test throws the derived exception, catches it as its base type, and
 * reads the logged event back from a log4net MemoryAppender that the test configuration must
 * attach to the logger's assembly.
 */
using LicenseCheckUtils;
using log4net;
using log4net.Appender;
using Xunit;

namespace LicenseCheckUtils.Tests
{
    /// <summary>Resource type for the localized attributes (TestTexts.resx).</summary>
    public class TestTexts { }

    /// <summary>
    /// Floating's keys resolve in TestTexts, NodeLocked's keys are expected to be missing from the
    /// resources, and Borrowed carries no attributes at all.
    /// </summary>
    public enum LicenceKind
    {
        [LocalizedDescription("Floating", typeof(TestTexts)), LocalizedToolTip("FloatingTip", typeof(TestTexts))]
        Floating = 1,
        [LocalizedDescription("NodeLocked", typeof(TestTexts)), LocalizedToolTip("NodeLockedTip", typeof(TestTexts))]
        NodeLocked = 2,
        Borrowed = 3
    }

    public class LicenseCheckUtilsTests
    {
        [Fact]
        public void Descriptions_AndToolTips_ComeFromAttributesAndResources()
        {
            Assert.Equal("TrialSuite", Platform.TrialSuite.GetDescription());
            Assert.Equal("All platforms", EnumExtensions.GetDescriptionForEnum(Platform.All));
            // Casting 0 to Platform checks the text that comes back for a value with no
            // description.
            Assert.Equal("Unknown Error", EnumExtensions.GetDescriptionForEnum((Platform)0));

            Assert.Equal("Floating licence", LicenceKind.Floating.GetDescription());
            Assert.Equal("Shared through the licence server", LicenceKind.Floating.GetToolTip());
            // Missing resources show their key; members without attributes show their name.
            Assert.Equal("[NodeLocked]", LicenceKind.NodeLocked.GetDescription());
            Assert.Equal("[NodeLockedTip]", LicenceKind.NodeLocked.GetToolTip());
            Assert.Equal("Borrowed", LicenceKind.Borrowed.GetToolTip());
        }

        [Fact]
        public void ConnectionFailure_CaughtAsBase_KeepsEndpoint_AndIsLoggedWithInnerMessage()
        {
            ConnectionException caught = null;
            try
            {
                // The derived type is thrown but caught below as ConnectionException, so the
                // server name and port must be readable through the base class.
                throw new LicenseInformationServiceConnectionException("Licence information service not reachable",
                    new TimeoutException("timed out"), "licence.example.invalid", 8443);
            }
            catch (ConnectionException e)
            {
                caught = e;
                LMULogger.WriteException("Checking licence", e);
            }

            Assert.Equal("licence.example.invalid", caught.ServerName);
            Assert.Equal(8443, caught.ServerPort);

            // Single fails unless exactly one MemoryAppender is attached to the repository of the
            // logger's assembly.
            var memory = LogManager.GetRepository(typeof(LMULogger).Assembly).GetAppenders().OfType<MemoryAppender>().Single();
            // Last takes the newest event, the one WriteException just wrote, even if earlier
            // tests logged into the same appender.
            var logged = memory.GetEvents().Last();
            Assert.Equal(log4net.Core.Level.Error, logged.Level);
            // The expected layout is the context line, then "Exception: " with the outer message,
            // then the inner exception's message, joined by Environment.NewLine.
            Assert.Equal("Checking licence" + Environment.NewLine + "Exception: Licence information service not reachable"
                + Environment.NewLine + "timed out", logged.RenderedMessage);
        }
    }
}
