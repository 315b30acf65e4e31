// Stand-in for I2 Localization (I2.Loc): English texts from I2Languages.csv in the program's folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace I2.Loc
{
    public static class ScriptLocalization
    {
        private static Dictionary<string, string> terms;

        public static string Get(string term)
        {
            if (terms == null)
            {
                string path = Path.Combine(AppContext.BaseDirectory, "I2Languages.csv");
                terms = (File.Exists(path) ? File.ReadAllLines(path) : new string[0]).Where(l => l.IndexOf(',') > 0)
                    .Select(l => l.Split(new[] { ',' }, 2)).GroupBy(kv => kv[0]).ToDictionary(g => g.Key, g => Unquote(g.Last()[1]));
            }
            string text;
            return terms.TryGetValue(term, out text) ? text : term;
        }

        // "text, with commas" -> text, with commas ("" inside stands for ").
        private static string Unquote(string text)
        {
            return text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"' ? text.Substring(1, text.Length - 2).Replace("\"\"", "\"") : text;
        }
    }
}
