using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

using System.Linq;
using System.Xml.Linq;

using pellenix.publisher.system;

namespace pellenix.publisher.plugins
{
    public static class TypeExtensions
    {
        /// <summary>
        /// Returns null instead of calling getf when el is null, letting lookups chain without null
        /// checks; Y must be a reference type to allow that null.
        /// </summary>
        public static Y Safe<T, Y>(this T el, Func<T, Y> getf) where Y : class
        {
            if (el != null)
                return getf(el);
            else
                return null;
        }
    }


    public class ChangeDestFileName : IPublishingAction, IActionOptions
    {
        /// <summary>
        /// Contains plugin options xml
        /// </summary>
        protected XElement m_options;

        protected XNamespace m_pc = XNamespace.Get("http://www.pellenix.com/namespaces/pubcore");

        /// <summary>
        /// Contains command line line with all options set.
        /// </summary>
        protected List<string> m_parameters = new List<string>();
        protected string m_commandline = String.Empty;

        #region IPublishingAction Members

        /// <summary>
        /// Show ui or behind the scene ...
        /// </summary>
        bool IPublishingAction.IsVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Description for user, shown under "Edit Profiles"
        /// </summary>
        string IPublishingAction.Description
        {
            get { return "Set destination file name to \"abc.3D\""; }
        }

        /// <summary>
        /// Execute job :
        /// - setup parameters for job
        /// !! Do no execute any action here like export, start, ...
        /// !! Do not replace the job with another instance or any other!
        /// </summary>
        bool IPublishingAction.ExecutePrePublishing(PublishingJob job)
        {
            // Only the file name changes: abc.3D stays in the folder of the job's destination, and a
            // destination without a folder resolves against the process's current directory.
            job.Destination = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(job.Destination) ?? String.Empty, "abc.3D"));

            return true;
        }

        /// <summary>
        /// Post process job.
        /// </summary>
        bool IPublishingAction.ExecutePostPublishing(PublishingJob job, ref PublishingResult result)
        {
            return true;
        }

        #endregion

        #region IActionOptions Members

        /// <summary>
        /// Describe syntax of command line parameter.
        /// </summary>
        string IActionOptions.OptionsHelp
        {
            get { return "Syntax: " + Environment.NewLine + "no parameters"; }
        }

        /// <summary>
        /// Return buildt XML element <options>
        /// </summary>
        XElement IActionOptions.OptionsXML
        {
            // Returns null until options were added or parsed.
            get { return m_options; }
        }

        #endregion

        /// <summary>
        /// Add single parameter xml element to plugin xml.
        /// </summary>
        private bool AddParameter(string uniqName,
                                  string displayName,
                                  bool required,
                                  string description,
                                  string key,
                                  string type,
                                  string options,
                                  string defaultValue)
        {
            // The first added parameter starts a fresh options element and drops any parameters or
            // command line left from earlier parsing.
            if (m_options == null)
            {
                m_options = new XElement(m_pc + "options");
                m_parameters.Clear();
                m_commandline = String.Empty;
            }
            m_options.Add(new XElement(m_pc + "option",
                          new XAttribute("name", uniqName),
                          new XAttribute("displayName", displayName),
                          new XAttribute("required", required.ToString()),
                          new XAttribute("description", description),
                          new XAttribute("key", key),
                          new XAttribute("type", type),
                          new XAttribute("options", options),
                          new XAttribute("defaultValue", defaultValue)));

            // IsNullOrWhiteSpace already covers null and empty; together they skip blank keys so
            // m_parameters holds only real tokens.
            if (!String.IsNullOrEmpty(key) && !String.IsNullOrWhiteSpace(key))
                m_parameters.Add(key);
            if (!String.IsNullOrEmpty(defaultValue) && !String.IsNullOrWhiteSpace(defaultValue))
                m_parameters.Add(defaultValue);

            // Trim removes the joining space when key or default is empty, e.g. key "-o" with no
            // default gives "-o", and both empty gives "".
            string param = String.Format("{0} {1}", key, defaultValue).Trim();
            // A separator is added only between two non-empty pieces, so the command line never
            // starts with or doubles a space.
            if (!String.IsNullOrEmpty(m_commandline) && !String.IsNullOrEmpty(param))
                m_commandline += " ";
            m_commandline += param;

            return true;
        }

        /// <summary>
        /// Parse existing options xml, read and verify all parameters.
        /// Call this method if you want to change default options lower in the hierachy.
        /// </summary>
        private bool ParseOptions(XElement xelActions)
        {
            if (xelActions == null) return false;

            // search for custom options
            XElement optionsNode = null;
            // Safe returns null for a null element; here xelActions is already checked, so
            // Elements always yields a sequence.
            var externs = xelActions.Safe(x => x.Elements(m_pc + "extern")).ToList();
            foreach (var extern_ in externs)
            {
                var xelAssembly = extern_.Safe(x => x.Element(m_pc + "assembly"));
                var classAttribute = xelAssembly.Safe(x => x.Attribute("class"));
                // Only the extern whose assembly class names this plugin supplies options; the
                // first match wins and later ones are ignored.
                if (classAttribute != null && classAttribute.Value.Equals("pellenix.publisher.plugins.ChangeDestFileName"))
                {
                    optionsNode = extern_.Safe(x => x.Element(m_pc + "options"));
                    break;
                }
            }

            // Without a matching options node the current options, parameters and command line
            // stay as they were.
            if (optionsNode == null) return false;

            // The parsed node is kept by reference, so later AddParameter calls write into the
            // caller's XML tree.
            m_options = optionsNode;
            m_parameters.Clear();
            m_commandline = String.Empty;

            // update members;
            List<XElement> elOptions = m_options.Elements(m_pc + "option").ToList();
            foreach (XElement elOption in elOptions)
            {
                // Each option must carry a key attribute, otherwise reading its Value throws.
                if (!String.IsNullOrWhiteSpace(elOption.Attribute("key").Value))
                    m_parameters.Add(elOption.Attribute("key").Value);
                // Unlike AddParameter, the value comes from the element's text content, not a
                // defaultValue attribute.
                if (!String.IsNullOrWhiteSpace(elOption.Value))
                    m_parameters.Add(elOption.Value);

                string parameter = String.Format("{0} {1}", elOption.Attribute("key").Value, elOption.Value).Trim();
                if (!String.IsNullOrWhiteSpace(parameter))
                {
                    if (!String.IsNullOrEmpty(m_commandline))
                        m_commandline += " ";
                    m_commandline += parameter;
                }
            }

            return true;
        }
    }
}
