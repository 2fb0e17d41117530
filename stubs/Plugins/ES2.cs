// Replacement for Easy Save 2 (ES2), the save-data plug-in: keeps bool, int, long and string values in one
// text file, ES2.txt under Application.persistentDataPath, one "key<TAB>value" a line. The file is read on
// first use and written on every Save. Load of a missing key throws.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES2
{
    static Dictionary<string, string> _values;
    static string _path;

    static Dictionary<string, string> Values()
    {
        string path = Path.Combine(Application.persistentDataPath, "ES2.txt");
        if (path != _path)
        {
            _path = path;
            _values = File.Exists(path)
                ? File.ReadAllLines(path).Select(l => l.Split('\t')).Where(a => a.Length == 2).ToDictionary(a => a[0], a => a[1])
                : new Dictionary<string, string>();
        }
        return _values;
    }

    public static bool Exists(string key)
    {
        return Values().ContainsKey(key);
    }

    public static void Save<T>(T value, string key)
    {
        Values()[key] = System.Convert.ToString(value, CultureInfo.InvariantCulture);
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(_path, _values.Select(p => p.Key + "\t" + p.Value));
    }

    public static T Load<T>(string key)
    {
        return (T)System.Convert.ChangeType(Values()[key], typeof(T), CultureInfo.InvariantCulture);
    }
}
