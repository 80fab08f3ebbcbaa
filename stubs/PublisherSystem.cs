// Stand-in for the publishing host program's types (namespace pellenix.publisher.system), which
// can't be had here: only the members that the plug-in uses, so that it builds and can be called.
using System.Xml.Linq;

namespace pellenix.publisher.system
{
    /// <summary>
    /// A publishing action that the host calls before and after publishing a job.
    /// </summary>
    public interface IPublishingAction
    {
        bool IsVisible { get; }
        string Description { get; }
        bool ExecutePrePublishing(PublishingJob job);
        bool ExecutePostPublishing(PublishingJob job, ref PublishingResult result);
    }

    /// <summary>
    /// Options of an action, shown by the host's profile editor and command line.
    /// </summary>
    public interface IActionOptions
    {
        string OptionsHelp { get; }
        XElement OptionsXML { get; }
    }

    /// <summary>
    /// One publishing job handed in by the host.
    /// </summary>
    public class PublishingJob
    {
        public string Destination { get; set; }
    }

    /// <summary>
    /// The result of a publishing job, handed in by the host.
    /// </summary>
    public class PublishingResult
    {
    }
}
