// Does the publishing host's part: describes the action, then runs it before and after each job.
using System;

using pellenix.publisher.plugins;
using pellenix.publisher.system;

namespace pellenix.publisher.example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The concrete type is kept so that the same object can also be cast to IActionOptions
            // below.
            var plugin = new ChangeDestFileName();
            IPublishingAction action = plugin;
            if (action.IsVisible)
                Console.WriteLine(action.Description);
            Console.WriteLine(((IActionOptions)plugin).OptionsHelp);

            // Each argument becomes one job, and pre-publishing may rewrite its Destination in
            // place.
            foreach (string source in args)
            {
                var job = new PublishingJob { Destination = source };
                action.ExecutePrePublishing(job);
                Console.WriteLine("{0} -> {1}", source, job.Destination);
                // A fresh result goes to each job by ref, so the action could replace it.
                var result = new PublishingResult();
                Console.WriteLine(action.ExecutePostPublishing(job, ref result));
            }
        }
    }
}
