// Stand-in for I2 Localization: a term's text from the terms file Resources/I2Languages.txt
// (one "term<TAB>text" a line), or the term itself when the file has none.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class ScriptLocalization
    {
        static Dictionary<string, string> terms;

        public static string Get(string Term, bool FixForRTL = false, int maxLineLengthForRTL = 0)
        {
            if (terms == null)
            {
                terms = new Dictionary<string, string>();
                var file = Resources.Load<TextAsset>("I2Languages");
                if (file != null)
                    foreach (var line in file.text.Split('\n'))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) terms[line.Substring(0, tab)] = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
                    }
            }
            return Term != null && terms.TryGetValue(Term, out var text) ? text : Term;
        }
    }
}
