using System;
using System.IO;
using System.Xml.Linq;

using pellenix.publisher.plugins;
using pellenix.publisher.system;
using Xunit;

namespace pellenix.publisher.plugins.tests
{
    public class ChangeDestFileNameTests
    {
        [Fact]
        public void PrePublishingPointsDestinationAtAbc3DInCurrentFolder()
        {
            IPublishingAction action = new ChangeDestFileName();
            string before = Directory.GetCurrentDirectory();
            string other = Directory.CreateTempSubdirectory().FullName;
            try
            {
                var job = new PublishingJob { Destination = "model1.stp" };
                Assert.True(action.ExecutePrePublishing(job));
                Assert.Equal(Path.Combine(before, "abc.3D"), job.Destination);

                Directory.SetCurrentDirectory(other);
                var next = new PublishingJob { Destination = "parts/model2.stp" };
                Assert.True(action.ExecutePrePublishing(next));
                Assert.Equal(Path.Combine(Directory.GetCurrentDirectory(), "abc.3D"), next.Destination);
            }
            finally
            {
                Directory.SetCurrentDirectory(before);
                Directory.Delete(other);
            }
        }

        [Fact]
        public void PostPublishingLeavesJobAndResultAsTheyWere()
        {
            IPublishingAction action = new ChangeDestFileName();
            var job = new PublishingJob { Destination = "model1.stp" };
            var result = new PublishingResult();
            var handedIn = result;

            Assert.True(action.ExecutePostPublishing(job, ref result));
            Assert.Same(handedIn, result);
            Assert.Equal("model1.stp", job.Destination);
        }

        [Fact]
        public void DescribesItselfToTheHost()
        {
            var plugin = new ChangeDestFileName();
            IPublishingAction action = plugin;
            IActionOptions options = plugin;

            Assert.True(action.IsVisible);
            Assert.Equal("Set destination file name to \"abc.3D\"", action.Description);
            Assert.Equal("Syntax: " + Environment.NewLine + "no parameters", options.OptionsHelp);
            Assert.Null(options.OptionsXML);
        }

        [Fact]
        public void SafeSkipsTheFunctionOnNullAndReturnsItsResultOtherwise()
        {
            bool called = false;
            XElement missing = null;
            Assert.Null(missing.Safe(x => { called = true; return x.Name.LocalName; }));
            Assert.False(called);

            Assert.Equal("options", new XElement("options").Safe(x => x.Name.LocalName));
        }
    }
}
