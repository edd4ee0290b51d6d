namespace ArabicSupport
{
    public class ArabicFixer
    {
        public static string Fix(string str)
        {
            return Fix(str, false, true);
        }

        /// <summary>
        /// For rtl false, words are grouped into runs. A word whose middle char is lowercase after
        /// ToLower goes out as it is; runs of the other words, empty ones included, are passed
        /// through Fix.
        /// </summary>
        public static string Fix(string str, bool rtl)
        {
            if (rtl)
            {
                return Fix(str);
            }
            else
            {
                string[] words = str.Split(' ');
                string outputRTL = "";
                string outputLTR = "";
                foreach (string word in words)
                {
                    if (word.Length > 0 && char.IsLower(word.ToLower()[word.Length / 2]))
                    {
                        outputRTL = outputRTL + Fix(outputLTR) + word + " ";
                        outputLTR = "";
                    }
                    else
                        outputLTR = outputLTR + word + " ";
                }
                if (outputLTR != "") outputRTL = outputRTL + Fix(outputLTR);
                return outputRTL;
            }
        }

        /// <summary>
        /// Sets static options on ArabicFixerTool, so they carry over into later calls.
        /// </summary>
        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            ArabicFixerTool.showTashkeel = showTashkeel;
            ArabicFixerTool.useHinduNumbers = useHinduNumbers;

            // "\r\n" and "\n" are made into the platform newline first, so one split handles both
            // forms; lines go through FixLine one by one and are joined again.
            if (str.Contains("\n"))
                str = str.Replace("\r\n", "\n").Replace("\n", System.Environment.NewLine);

            if (str.Contains(System.Environment.NewLine))
            {
                string[] separator = { System.Environment.NewLine };
                string[] lines = str.Split(separator, System.StringSplitOptions.None);
                if (lines.Length == 0)
                {
                    return ArabicFixerTool.FixLine(str);
                }
                else if (lines.Length == 1)
                {
                    return ArabicFixerTool.FixLine(str);
                }
                else
                {
                    string result;
                    result = ArabicFixerTool.FixLine(lines[0]);
                    int i = 1;
                    if (lines.Length > 1)
                    {
                        for (; i < lines.Length; i++)
                        {
                            result = result + System.Environment.NewLine + ArabicFixerTool.FixLine(lines[i]);
                        }
                    }
                    return result;
                }
            }
            else
            {
                return ArabicFixerTool.FixLine(str);
            }
        }

        /// <summary>
        /// combineTashkeel is static and stays set for later calls that do not pass it.
        /// </summary>
        public static string Fix(string str, bool showTashkeel, bool combineTashkeel, bool useHinduNumbers)
        {
            ArabicFixerTool.combineTashkeel = combineTashkeel;
            return Fix(str, showTashkeel, useHinduNumbers);
        }

    }
}
