using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
    /// <summary>
    /// Shapes one line of Arabic for a left-to-right renderer without Arabic support: letters become
    /// their presentation forms, lam-alef becomes one ligature, and the line is put in visual order.
    /// </summary>
    internal class ArabicFixerTool
    {
        public static bool showTashkeel = true;
        public static bool useHinduNumbers = false;
        public static bool combineTashkeel = false;

        // Isolated form of U+0621..U+064A in Presentation Forms-B; 0 where the block has none.
        // Each letter's forms follow in the order isolated, final, initial, medial. Tatweel maps to itself.
        static readonly int[] Iso =
        {
            0xFE80, 0xFE81, 0xFE83, 0xFE85, 0xFE87, 0xFE89, 0xFE8D, 0xFE8F, 0xFE93, 0xFE95, 0xFE99,
            0xFE9D, 0xFEA1, 0xFEA5, 0xFEA9, 0xFEAB, 0xFEAD, 0xFEAF, 0xFEB1, 0xFEB5, 0xFEB9, 0xFEBD,
            0xFEC1, 0xFEC5, 0xFEC9, 0xFECD, 0, 0, 0, 0, 0, 0x0640, 0xFED1, 0xFED5, 0xFED9, 0xFEDD,
            0xFEE1, 0xFEE5, 0xFEE9, 0xFEED, 0xFEEF, 0xFEF1
        };

        // Letters that join only the letter before them (isolated and final forms only).
        const string RightOnly = "\u0622\u0623\u0624\u0625\u0627\u0629\u062F\u0630\u0631\u0632\u0648\u0649";
        // Alef forms taking part in lam-alef, in the order of U+FEF5, U+FEF7, U+FEF9, U+FEFB.
        const string Alefs = "\u0622\u0623\u0625\u0627";
        const char Lam = '\u0644', Shadda = '\u0651';

        static bool IsMark(char c)
        {
            return c >= '\u064B' && c <= '\u0652';
        }

        static bool IsRtl(char c)
        {
            return c >= '\u0600' && c <= '\u06FF' && !char.IsDigit(c);
        }

        static bool IsLtr(char c)
        {
            return char.IsLetterOrDigit(c) && !IsRtl(c);
        }

        // 0: joins nothing, 1: joins the letter before only, 2: joins both sides.
        static int JoinType(char c)
        {
            if (c <= '\u0621' || c > '\u064A' || Iso[c - 0x621] == 0)
                return 0;
            return RightOnly.IndexOf(c) >= 0 ? 1 : 2;
        }

        // Index of the next char at or after i that is not tashkeel.
        static int SkipMarks(string s, int i)
        {
            while (i < s.Length && IsMark(s[i]))
                i++;
            return i;
        }

        public static string FixLine(string line)
        {
            bool arabic = false;
            foreach (char c in line)
                arabic |= c >= '\u0621' && c <= '\u064A';
            if (!arabic)
                return line;

            var sb = new StringBuilder();
            foreach (char c in line)
                if (showTashkeel || !IsMark(c))
                    sb.Append(c);
            string s = sb.ToString();

            // Parts in logical order: a letter with its tashkeel, a whole left-to-right run, or one other char.
            var parts = new List<string>();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                sb.Clear();
                if (c >= '\u0621' && c <= '\u064A' && Iso[c - 0x621] != 0)
                {
                    int p = i - 1;
                    while (p >= 0 && IsMark(s[p]))
                        p--;
                    bool joinsPrev = p >= 0 && JoinType(s[p]) == 2;
                    int n = SkipMarks(s, i + 1);
                    int marks = i + 1;
                    bool joinsNext = false;
                    if (c == Lam && n < s.Length && Alefs.IndexOf(s[n]) >= 0)
                    {
                        sb.Append((char)(0xFEF5 + 2 * Alefs.IndexOf(s[n]) + (joinsPrev ? 1 : 0)));
                        AppendMarks(sb, s, i + 1, n, false);
                        marks = n + 1;
                    }
                    else if (c == '\u0640')
                    {
                        sb.Append(c);
                    }
                    else
                    {
                        joinsPrev &= JoinType(c) > 0;
                        joinsNext = JoinType(c) == 2 && n < s.Length && JoinType(s[n]) > 0;
                        int form = joinsPrev ? (joinsNext ? 3 : 1) : (joinsNext ? 2 : 0);
                        sb.Append((char)(Iso[c - 0x621] + form));
                    }
                    i = SkipMarks(s, marks) - 1;
                    AppendMarks(sb, s, marks, i + 1, joinsNext);
                }
                else if (IsLtr(c))
                {
                    int end = i;
                    for (int j = i; j < s.Length && !IsRtl(s[j]); j++)
                        if (IsLtr(s[j]))
                            end = j;
                    for (; i <= end; i++)
                        sb.Append(useHinduNumbers && s[i] >= '0' && s[i] <= '9' ? (char)(s[i] - '0' + 0x660) : s[i]);
                    i = end;
                }
                else
                {
                    sb.Append(c);
                }
                parts.Add(sb.ToString());
            }
            parts.Reverse();
            return string.Concat(parts);
        }

        // Appends the tashkeel s[from..to); with combineTashkeel, shadda next to a haraka becomes one
        // combined form, the medial one (with tatweel) when the letter joins the next.
        static void AppendMarks(StringBuilder sb, string s, int from, int to, bool medial)
        {
            for (int i = from; i < to; i++)
            {
                char c = s[i];
                if (combineTashkeel && i + 1 < to && (c == Shadda) != (s[i + 1] == Shadda))
                {
                    int k = (c == Shadda ? s[i + 1] : c) - 0x64C;
                    if (k >= 0 && k <= 4)
                    {
                        sb.Append((char)(medial && k >= 2 ? 0xFCF2 + k - 2 : 0xFC5E + k));
                        i++;
                        continue;
                    }
                }
                sb.Append(c);
            }
        }
    }
}
