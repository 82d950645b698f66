using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace BeldeNiaLib
{
    public partial class Parser
    {
        /// <summary>Raised as the text is lexed, once per percent of its lines.</summary>
        public event EventHandler<FAO.ProgressEventArgs> ReportProgressParsing;

        /// <summary>The raw job of the last ComputeRawJob: one block per statement, in order.</summary>
        public FAO.SubCollection Rawoperation { get; private set; }

        /// <summary>
        /// Lexes the text into Rawoperation. Each line is a block, except that a line break matched by
        /// the definition's SplitKeys joins the next line to the statement; the block keeps the 0-based
        /// line where its statement starts.
        /// </summary>
        public void ComputeRawJob(string text, LexerDefinition def)
        {
            Rawoperation = new FAO.SubCollection();
            string[] lines = Regex.Split(text ?? "", "\r\n|\r|\n");
            Regex split = string.IsNullOrEmpty(def.SplitKeys) ? null : new Regex(def.SplitKeys);
            int percent = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                FAO.Block block = new FAO.Block { Line = i };
                string statement = lines[i];
                while (split != null && i + 1 < lines.Length)
                {
                    // Only a SplitKeys match that reaches the line break continues the statement.
                    string joined = statement + "\r\n";
                    int cut = -1;
                    foreach (Match m in split.Matches(joined))
                        if (m.Index + m.Length == joined.Length)
                            cut = m.Index;
                    if (cut < 0)
                        break;
                    statement = joined.Substring(0, cut) + lines[++i];
                }
                foreach (var token in Tokenize(def.LexerStyles, statement, 0, int.MaxValue))
                    def.LexerStyles[token.Style].AddCommands(statement.Substring(token.Start, token.End - token.Start), block.Commands);
                Rawoperation.Blocks.Add(block);
                if ((i + 1) * 100L / lines.Length > percent)
                {
                    percent = (int)((i + 1) * 100L / lines.Length);
                    ReportProgressParsing?.Invoke(this, new FAO.ProgressEventArgs(percent));
                }
            }
        }

        /// <summary>
        /// The tokens of a block from pos, at most max of them. The token that starts earliest wins;
        /// at the same start the longer match, then the style earlier in the list (its priority). A
        /// style without KeepIfFound leaves play after its match. Text after a match that no style
        /// claims (the value after a letter-only key such as "X") belongs to that token, up to the
        /// next token or the block's end, trailing blanks left out.
        /// </summary>
        public static List<(int Style, int Start, int End)> Tokenize(List<LexerStyle> styles, string text, int pos, int max)
        {
            var tokens = new List<(int Style, int Start, int End)>();
            Match[] found = new Match[styles.Count];
            bool[] done = new bool[styles.Count];
            int gapEnd = text.Length;
            while (pos < text.Length)
            {
                int best = -1;
                for (int k = 0; k < styles.Count; k++)
                {
                    if (done[k])
                        continue;
                    // A match found from an earlier position that starts at or after pos is still
                    // the style's first match from pos.
                    if (found[k] == null || found[k].Index < pos)
                    {
                        Match m = styles[k].RegexKeys.Match(text, pos);
                        while (m.Success && m.Length == 0)
                            m = m.NextMatch();
                        found[k] = m;
                    }
                    if (!found[k].Success)
                        done[k] = true;
                    else if (best < 0 || found[k].Index < found[best].Index || (found[k].Index == found[best].Index && found[k].Length > found[best].Length))
                        best = k;
                }
                if (best < 0)
                    break;
                if (tokens.Count == max)
                {
                    gapEnd = found[best].Index;
                    break;
                }
                Extend(tokens, text, found[best].Index);
                tokens.Add((best, found[best].Index, found[best].Index + found[best].Length));
                if (!styles[best].KeepIfFound)
                    done[best] = true;
                pos = found[best].Index + found[best].Length;
            }
            Extend(tokens, text, gapEnd);
            return tokens;
        }

        private static void Extend(List<(int Style, int Start, int End)> tokens, string text, int gapEnd)
        {
            if (tokens.Count == 0)
                return;
            var last = tokens[tokens.Count - 1];
            int end = gapEnd;
            while (end > last.End && char.IsWhiteSpace(text[end - 1]))
                end--;
            if (end > last.End)
                tokens[tokens.Count - 1] = (last.Style, last.Start, end);
        }

        public partial class LexerDefinition
        {
            /// <summary>
            /// The first token of the line from index, looked for up to index + indexlen. Gives back
            /// indexlen as the token's offset from index, pos as its length (0: none) and lexstyleid
            /// as the index of its style.
            /// </summary>
            public void CheckKeysIndicator(string line, int index, ref int indexlen, ref int pos, ref int lexstyleid)
            {
                pos = 0;
                int end = Math.Min(line.Length, index + Math.Max(indexlen, 0));
                if (index < 0 || index >= end)
                    return;
                var tokens = Tokenize(LexerStyles, line.Substring(0, end), index, 1);
                if (tokens.Count == 0)
                    return;
                indexlen = tokens[0].Start - index;
                pos = tokens[0].End - tokens[0].Start;
                lexstyleid = tokens[0].Style;
            }
        }

        public partial class LexerStyle
        {
            /// <summary>
            /// Adds the (link, value) pairs of a token, one per match option in list order. A number
            /// is given without blanks ("X 1 0.5" gives "10.5"); after NextIsExpression the values are
            /// kept as written. An option whose MatchId-th match is missing gives nothing.
            /// </summary>
            internal void AddCommands(string token, List<(CommandLink Link, string Value)> commands)
            {
                bool expression = false;
                foreach (MatchOption option in MatchOptions)
                {
                    string value = option.Extract;
                    if (option.MatchExtract)
                    {
                        Match m = option.Find(token);
                        if (!m.Success)
                            continue;
                        value = m.Value;
                    }
                    string compact = Regex.Replace(value, @"\s+", "");
                    if (!expression && double.TryParse(compact, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                        value = compact;
                    commands.Add((option.Link, value));
                    expression |= option.Link == CommandLink.NextIsExpression;
                }
            }
        }

        public partial class MatchOption
        {
            internal Match Find(string token)
            {
                Match m = RegexExtract.Match(token);
                for (int i = 0; i < MatchId && m.Success; i++)
                    m = m.NextMatch();
                return m;
            }

            /// <summary>
            /// Where this option's value lies in a token: start and length, both 0 when the option
            /// takes no text from it.
            /// </summary>
            public void CheckKeysIndicator(string matchedText, ref int start, ref int length)
            {
                start = 0;
                length = 0;
                if (!MatchExtract)
                    return;
                Match m = Find(matchedText);
                if (m.Success)
                {
                    start = m.Index;
                    length = m.Length;
                }
            }
        }
    }
}
