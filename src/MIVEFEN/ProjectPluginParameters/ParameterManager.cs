/*
 * Reads the Resources text asset ProjectPluginParameters once, on the first use of Instance, into
 * a dictionary that Get looks up; a missing key or a missing file gives null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MIVEFEN.ProjectPluginParameters
{
    /// <summary>
    /// The project's settings: key=value lines of the Resources file "ProjectPluginParameters".
    /// </summary>
    public class ParameterManager
    {
        private static ParameterManager instance;
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

        public static ParameterManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new ParameterManager();
                return instance;
            }
        }

        private ParameterManager()
        {
            TextAsset file = Resources.Load("ProjectPluginParameters") as TextAsset;
            if (file == null)
                return;
            foreach (string line in file.text.Split('\n'))
            {
                int separator = line.IndexOf('=');
                // A line with no = or starting with it is skipped; only the first = splits, so
                // a=b=c gives key a and value b=c, Trim drops a trailing \r, and a repeated key
                // keeps its last value.
                if (separator > 0)
                    parameters[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
        }

        public string Get(string key)
        {
            string value;
            return parameters.TryGetValue(key, out value) ? value : null;
        }
    }
}
