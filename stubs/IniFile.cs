// Stand-in for the Rat234 library's INI reader, which no package registry serves. It holds only
// what Player.FromINI and Animation.FromINI call.
namespace Rat234
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// One name=value pair; Value is the text after the first '='.
    /// </summary>
    public class IniValue
    {
        public string Value;
    }

    /// <summary>
    /// The values of one [group]; names are compared without case.
    /// </summary>
    public class IniGroup
    {
        internal Dictionary<string, IniValue> values = new Dictionary<string, IniValue>(StringComparer.OrdinalIgnoreCase);

        public bool ValueExists(string name)
        {
            return values.ContainsKey(name);
        }

        public IniValue GetValue(string name)
        {
            return values[name];
        }

        public string GetValueOrDefault(string name, string defaultvalue)
        {
            return ValueExists(name) ? values[name].Value : defaultvalue;
        }
    }

    /// <summary>
    /// The values before the first [group] belong to the file itself.
    /// </summary>
    public class IniFile : IniGroup
    {
        Dictionary<string, IniGroup> groups = new Dictionary<string, IniGroup>(StringComparer.OrdinalIgnoreCase);

        public static IniFile FromFile(string path)
        {
            IniFile file = new IniFile();
            IniGroup group = file;
            foreach (string rawline in File.ReadAllLines(path))
            {
                string line = rawline.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    group = file.GetGroup(name);
                    file.groups[name] = group;
                }
                else if (line.Contains("=") && !line.StartsWith(";"))
                {
                    int split = line.IndexOf('=');
                    group.values[line.Substring(0, split).Trim()] = new IniValue() { Value = line.Substring(split + 1).Trim() };
                }
            }
            return file;
        }

        /// <summary>
        /// A group the file lacks reads as empty, so every default applies.
        /// </summary>
        public IniGroup GetGroup(string name)
        {
            IniGroup group;
            return groups.TryGetValue(name, out group) ? group : new IniGroup();
        }
    }
}
