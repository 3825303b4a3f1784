using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// An .ini configuration read from bytes (UTF-8): "[Section]" lines open a section, "key=value" lines
/// fill it, lines starting with ';' or '#' are comments. Keys and sections are matched exactly.
/// </summary>
public class IniFile
{
    private readonly Dictionary<string, Dictionary<string, string>> mSections = new Dictionary<string, Dictionary<string, string>>();

    public IniFile(byte[] data)
    {
        if (data == null) return;
        string text = Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        Dictionary<string, string> section = null;
        foreach (string rawLine in text.Split('\n'))
        {
            string line = rawLine.Trim();
            if (line.Length == 0 || line[0] == ';' || line[0] == '#') continue;
            if (line[0] == '[' && line.EndsWith("]"))
            {
                string name = line.Substring(1, line.Length - 2).Trim();
                if (!mSections.TryGetValue(name, out section))
                {
                    section = new Dictionary<string, string>();
                    mSections[name] = section;
                }
                continue;
            }
            int eq = line.IndexOf('=');
            if (eq <= 0 || section == null) continue;
            section[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
        }
    }

    /// <summary>
    /// The value of key in section, or strDefault when either is missing.
    /// </summary>
    public string GetString(string section, string key, string strDefault)
    {
        Dictionary<string, string> keys;
        string value;
        if (mSections.TryGetValue(section, out keys) && keys.TryGetValue(key, out value))
            return value;
        return strDefault;
    }
}
