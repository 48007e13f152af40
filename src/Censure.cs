/*
 * Flags text containing words from a list loaded once, on first use, from the Resources text asset
 * "Other/censure". Each list line becomes an exact word, a root matched anywhere (*x*), a suffix
 * (*x) or a prefix (x* or x?). IsMatches lowercases the text and splits it on spaces and symbols,
 * then normalises every piece with ConvertWord and tests the pieces. It then rejoins them across
 * gaps in many patterns, so words broken up by spaces or symbols are caught too.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Random = System.Random;


public class Censure
{
    static readonly char[] _splitters = new char[] { ' ', '\t', '\n', '\r', ',', '.', ';', '!', '?', '%', '$', '#', '@', '~', '\'', '"', '^', '+', '_', '-', '=', '>', '<', '/', '\\', '*', '|', '(', ')', '<', '>', '[', ']', '`', '№' };
    
    static Censure _instance;

    readonly Dictionary<string, string> _words = new Dictionary<string, string>(); 
    readonly List<string> _prefixs = new List<string>();
    readonly List<string> _suffixs = new List<string>();
    readonly List<string> _roots = new List<string>();

    private Censure()
    {
        TextAsset txt = Resources.Load<TextAsset>("Other/censure");
        TextReader reader = new StringReader(txt.text.Trim());
        string line;

        do
        {
            line = reader.ReadLine();
            if (line == null) break;

            line = line.Trim().Replace('ё', 'е');
            if (line.StartsWith("*")) //Все слова, которые оканчиваются этим корнем, считаются неприемлимыми
            {
                if (line.EndsWith("*")) //Все слова, которые содержат этот корень, считаются неприемлимыми
                {
                    _roots.Add(line.Substring(1, line.Length - 2));
                }
                else
                {
                    _suffixs.Add(line.Substring(1));
                }
            }
            else if (line.EndsWith("*")) //Все слова, которые начинаются этим корнем, считаются неприемлимыми
            {
                _prefixs.Add(line.Substring(0, line.Length - 1));
            }
            else if (line.EndsWith("?"))
            {
                _prefixs.Add(line.Substring(0, line.Length - 1));
            }
            else
            {
                // Repeated whole words in the list are skipped, as Dictionary.Add would throw on a
                // duplicate key.
                if (_words.ContainsKey(line)) continue;
                _words.Add(line, null);
            }
        }
        while (true);

    }

    public static Censure Instance
    {
        get { return _instance ?? (_instance = new Censure()); }
    }

    /// <summary>
    /// Drops digits and caps each run of one repeated character at two; skipped digits don't reset
    /// the run. Example: "aaab1" gives "aab", and "a1a" gives "aa".
    /// </summary>
    private static string ConvertWord(string word)
    {
        StringBuilder sb = new StringBuilder();
        char prev = ' ';
        int consonantCount = 0;
        char current;
        foreach (var t in word)
        {
            if (char.IsDigit(t)) continue;
            current = t;
            if (current == prev)
            {
                consonantCount++;
                if (consonantCount >= 2) continue;
                sb.Append(current);
                continue;
            }

            prev = current;
            sb.Append(current);
            consonantCount = 0;
        }
        return sb.ToString();
    }

    public static bool IsMatches(string text)
    {
        List<string> key = new List<string>((text ?? string.Empty).ToLower().Split(_splitters, System.StringSplitOptions.RemoveEmptyEntries));
        List<string> token = new List<string>();

        // Walking backwards lets RemoveAt drop pieces that normalise to empty, such as pure
        // numbers, without shifting the indices still to visit.
        for (int i = key.Count - 1; i >=0; i--)
        {
            string w = ConvertWord(key[i]);
            if (string.IsNullOrEmpty(w))
            {
                key.RemoveAt(i);
                continue;
            }

            key[i] = w;
        }

        token.AddRange(key);

        if (IsMatches(token)) return true;
        token.Clear();

        if (key.Count > 0)
        {
            // One flag per gap between pieces: false joins the neighbours, true splits them. All
            // start false, so the first pattern is the whole text run together.
            bool[] spaces = new bool[key.Count - 1];
            int i = 0;
            do
            {
                i++;
                // With n words there are 2^(n-1) patterns tried, the first with every piece joined;
                // from 9 words (256) on, those past 200 are skipped.
                if (i > 200) break;

                var sb = new StringBuilder();
                sb.Append(key[0]);
                for (int j = 0; j < spaces.Length; j++)
                {
                    if (spaces[j])
                    {
                        var word = ConvertWord(sb.ToString());
                        // The joined piece is normalised again, since joining can lengthen a run:
                        // "aa" and "ab" give "aaab", then "aab". Pieces of two characters or fewer
                        // are dropped in this pass.
                        if(word.Length>2)
                            token.Add(word);
                        sb = new StringBuilder();
                        sb.Append(key[j + 1]);
                    }
                    else
                    {
                        sb.Append(key[j + 1]);
                    }
                }
                var wordLast = ConvertWord(sb.ToString());
                if (wordLast.Length > 2)
                    token.Add(wordLast);
            }
            while (!AddOne(ref spaces));
        }

        return IsMatches(token);
    }

    /// <summary>
    /// Exact words are checked across all tokens before any root, prefix or suffix test; reading
    /// Instance loads the list on the first call.
    /// </summary>
    private static bool IsMatches(List<string> words)
    {
        foreach (string word in words)
        {
            if (Instance._words.ContainsKey(word)) return true;
        }

        foreach (string word in words)
        {
            foreach (string root in Instance._roots)
            {
                if (word.Contains(root)) return true;
            }

            foreach (string prefix in Instance._prefixs)
            {
                if (word.StartsWith(prefix)) return true;
            }

            foreach (string suffix in Instance._suffixs)
            {
                if (word.EndsWith(suffix)) return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Advances spaces like a binary counter with index 0 as the lowest bit, and returns true once
    /// every flag has wrapped back to false. With three pieces: [F,F], [T,F], [F,T], [T,T], then
    /// true. An empty array returns true at once, so a single piece is tried once on its own.
    /// </summary>
    private static bool AddOne(ref bool[] spaces, int index = 0)
    {
        if (index >= spaces.Length)
        {
            return true;
        }

        if (spaces[index])
        {
            spaces[index] = false;
            return AddOne(ref spaces, index+1);
        }

        spaces[index] = true;
        return false;
    }
    
}
