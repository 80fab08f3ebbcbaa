/*
 * Xunit tests that drive ChangeDestFileName only through the host interfaces. They check that
 * pre-publishing swaps the destination's file name, that post-publishing leaves job and result
 * untouched, what text it shows the host, and that the Safe extension on XElement skips null. Each
 * test makes its own plugin and job, so no state passes between tests.
 */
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
        public void PrePublishingChangesOnlyTheDestinationFileNameToAbc3D()
        {
            IPublishingAction action = new ChangeDestFileName();
            string folder = Path.Combine(Path.GetTempPath(), "out");

            // With an absolute path the folder is kept and only the name changes:
            // folder/model1.stp becomes folder/abc.3D.
            var job = new PublishingJob { Destination = Path.Combine(folder, "model1.stp") };
            Assert.True(action.ExecutePrePublishing(job));
            Assert.Equal(Path.Combine(folder, "abc.3D"), job.Destination);

            // A bare file name is expected to resolve against the current directory: model2.stp
            // becomes currentdir/abc.3D.
            var relative = new PublishingJob { Destination = "model2.stp" };
            Assert.True(action.ExecutePrePublishing(relative));
            Assert.Equal(Path.Combine(Directory.GetCurrentDirectory(), "abc.3D"), relative.Destination);
        }

        [Fact]
        public void PostPublishingLeavesJobAndResultAsTheyWere()
        {
            IPublishingAction action = new ChangeDestFileName();
            var job = new PublishingJob { Destination = "model1.stp" };
            var result = new PublishingResult();
            // Keeps the original reference so that Assert.Same can show whether the ref parameter
            // was reassigned.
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
            // Environment.NewLine makes the expected text follow the platform's line ending.
            Assert.Equal("Syntax: " + Environment.NewLine + "no parameters", options.OptionsHelp);
            Assert.Null(options.OptionsXML);
        }

        [Fact]
        public void SafeSkipsTheFunctionOnNullAndReturnsItsResultOtherwise()
        {
            bool called = false;
            // Typing the null as XElement lets the extension method bind, so calling it on null
            // runs without a dereference, and called shows whether the lambda ran.
            XElement missing = null;
            Assert.Null(missing.Safe(x => { called = true; return x.Name.LocalName; }));
            Assert.False(called);

            Assert.Equal("options", new XElement("options").Safe(x => x.Name.LocalName));
        }
    }
}
