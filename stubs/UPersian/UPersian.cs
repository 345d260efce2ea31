/*
 * Stand-in of the UPersian right-to-left text package (outside library). RtlFix turns a logical
 * right-to-left string into display order: the characters of each line in reverse order, with
 * runs of digits and Latin letters kept in their own order. RtlText is a Text that keeps the
 * string it was given as BaseText and shows its RtlFix form.
 */
using System.Collections.Generic;
using UPersian.Utils;

namespace UPersian.Utils
{
    public static class UPersianUtils
    {
        public static string RtlFix(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }

            var lines = str.Split('\n');
            for (var i = 0; i < lines.Length; i++)
            {
                var line = lines[i];
                var runs = new List<string>();
                for (var start = 0; start < line.Length;)
                {
                    var end = start + 1;
                    if (IsLeftToRight(line[start]))
                    {
                        while (end < line.Length && IsLeftToRight(line[end])) end++;
                    }

                    runs.Add(line.Substring(start, end - start));
                    start = end;
                }

                runs.Reverse();
                lines[i] = string.Concat(runs);
            }

            return string.Join("\n", lines);
        }

        private static bool IsLeftToRight(char c)
        {
            return char.IsDigit(c) || c < 128 && char.IsLetter(c);
        }
    }
}

namespace UPersian.Components
{
    public class RtlText : UnityEngine.UI.Text
    {
        public string BaseText { get; private set; }

        public override string text
        {
            get => base.text;
            set
            {
                BaseText = value;
                base.text = UPersianUtils.RtlFix(value);
            }
        }
    }
}
