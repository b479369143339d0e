// Small working replacement for the XLocalization asset, which is not here: the text for a key from
// Resources/Localization.txt (key=text lines, English), else the key itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public static class XLocalization {
    static Dictionary<string, string> texts;

    public static string Get(string key) {
        if (texts == null)
            texts = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt"))
                .Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0].Trim(), p => p[1].Trim());
        return texts.TryGetValue(key, out string text) ? text : key;
    }
}
