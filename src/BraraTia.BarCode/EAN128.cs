using System;

namespace BraraTia.BarCode
{
    /// <summary>
    /// Code 128 and EAN-128 utility routines and tables
    /// </summary>
    internal abstract class EAN128 : BarCodeSpec
    {
        // The element widths of the symbol values 0-106, leftmost first: 103-105 are
        // the start codes A, B and C, 106 the stop with its termination bar.
        private static readonly uint[] _c128_widths =
        {
            212222, 222122, 222221, 121223, 121322, 131222, 122213, 122312, 132212, 221213,
            221312, 231212, 112232, 122132, 122231, 113222, 123122, 123221, 223211, 221132,
            221231, 213212, 223112, 312131, 311222, 321122, 321221, 312212, 322112, 322211,
            212123, 212321, 232121, 111323, 131123, 131321, 112313, 132113, 132311, 211313,
            231113, 231311, 112133, 112331, 132131, 113123, 113321, 133121, 313121, 211331,
            231131, 213113, 213311, 213131, 311123, 311321, 331121, 312113, 312311, 332111,
            314111, 221411, 431111, 111224, 111422, 121124, 121421, 141122, 141221, 112214,
            112412, 122114, 122411, 142112, 142211, 241211, 221114, 413111, 241112, 134111,
            111242, 121142, 121241, 114212, 124112, 124211, 411212, 421112, 421211, 212141,
            214121, 412121, 111143, 111341, 131141, 114113, 114311, 411113, 411311, 113141,
            114131, 311141, 411131, 211412, 211214, 211232, 2331112
        };

        /// <summary>
        /// The three tables differ only in row 0, which holds the start code of set A, B or C.
        /// </summary>
        protected static readonly CharDef[] _chardef_ean128_a = s_C128Table(103);
        protected static readonly CharDef[] _chardef_ean128_b = s_C128Table(104);
        protected static readonly CharDef[] _chardef_ean128_c = s_C128Table(105);

        // Row 0 the set's start code, row 2 the stop, row 4 FNC1 (value 102);
        // rows 5.. the symbol values 0-102, each with its raw value as char code.
        private static CharDef[] s_C128Table(int start)
        {
            // 108 rows: five fixed rows, then the 103 symbol values. Value v sits in row v + 5 and
            // has v as its char code.
            CharDef[] table = new CharDef[108];
            table[0] = _BCMWIDTHS(6, _c128_widths[start]);
            table[1] = new CharDef(0, 0);
            table[2] = _BCMWIDTHS(7, _c128_widths[106]);
            table[3] = new CharDef(0, 0);
            table[4] = _BCMWIDTHS(6, _c128_widths[102]);
            for (int v = 0; v < 103; v++)
                table[v + 5] = _BCMWIDTHS(v, _c128_widths[v]);
            return table;
        }

        // The symbol value that starts at text[ind] in set 0 (A), 1 (B) or 2 (C), or -1.
        // A char with bit 0x80 is a raw value; in set C two digits make one value.
        private static int s_C128Value(int set, char[] text, int ind)
        {
            if (set == 2)
            {
                // Pairs in set C can only be found by scanning from the start. A raw value takes
                // one char and a digit pair takes two, so this costs O(ind) on every call.
                int i = 0;
                while (i < ind)
                    i += ((text[i] & 0x80) != 0) ? 1 : 2;
                if (i != ind)
                    return -1;	// the second digit of a pair
            }
            char ch = text[ind];
            if ((ch & 0x80) != 0)
                return ((ch & ~0x80) < 103) ? (ch & ~0x80) : -1;
            if (set == 0)
                return (ch < 32) ? ch + 64 : (ch < 96) ? ch - 32 : -1;
            if (set == 1)
                return (ch >= 32 && ch < 128) ? ch - 32 : -1;
            // "42" gives 42. A lone trailing digit or a non-digit gives -1.
            if (ind + 1 < text.Length && ch >= '0' && ch <= '9' && text[ind + 1] >= '0' && text[ind + 1] <= '9')
                return (ch - '0') * 10 + text[ind + 1] - '0';
            return -1;
        }

        public static CharDef s_C128CharDef(int set, CharDef[][] aaABC, char[] text, int ind)
        {
            // Negative indexes select the fixed rows: -1 the start code, -3 the stop code, -5
            // FNC1.
            if (ind < 0)
                return aaABC[set][-ind - 1];
            if (ind >= text.Length)
                return null;
            int v = s_C128Value(set, text, ind);
            return (v < 0) ? null : aaABC[set][v + 5];
        }

        // Modulo 103 of the start code and the values weighted by position; EAN-128's FNC1 is the first.
        public static char s_C128CheckChar(int set, bool ean, char[] text, int cc)
        {
            // The start code's value (103, 104 or 105) goes in unweighted. Data weights begin at
            // 1.
            int sum = 103 + set;
            int weight = 1;
            if (ean)
                sum += 102 * weight++;
            for (int ind = 0; ind < cc; ind++)
            {
                int v = s_C128Value(set, text, ind);
                // The -1 from the second digit of a set C pair is skipped, so each pair gets one
                // weight.
                if (v >= 0)
                    sum += v * weight++;
            }
            // The 0x80 tag makes s_C128Value read the result as a raw value in any set. Example:
            // set B, "A" gives 104 + 33 = 137, and 137 % 103 = 34.
            return (char)(sum % 103 | 0x80);
        }

        // Every char must be one the set encodes (in set C, digit pairs); the check char is added.
        public override char[] ValidateData(char[] data, int cc)
        {
            if (data == null || cc <= 0)
                return null;
            // One extra slot for the check char; the caller's array is not written to. A cc larger
            // than data.Length makes Array.Copy throw.
            char[] ret = new char[cc + 1];
            Array.Copy(data, ret, cc);
            bool pairs = bdType == BarCodeType.EAN128C || bdType == BarCodeType.CODE128C;
            // In set C the loop steps over digit pairs and single raw values, matching
            // s_C128Value's scan. A lone last digit fails the check below.
            for (int i = 0; i < cc; i += (pairs && (ret[i] & 0x80) == 0) ? 2 : 1)
            {
                if (CalcCharDef(bdCharset, bdCharsetSel, ret, i) == null)
                    return null;
            }
            // The check char covers only the first cc chars and fills the last slot.
            ret[cc] = CalcCheckChar(ret, cc);
            return ret;
        }
    }

    internal class Code128A : EAN128A
    {
        public Code128A()
        {
            bdType = BarCodeType.CODE128A;
            bdTypeName = "Code-128 A";
            // The base constructor runs first; this clears one flag from the style it set.
            bdStyle &= ~BCS_2STARTCHARS;
        }

        public override char CalcCheckChar(char[] text, int cc)
        {
            // ean is false here, so unlike EAN-128 no FNC1 enters the sum.
            return s_C128CheckChar(0, false, text, cc);
        }
    }

    internal class Code128B : EAN128B
    {
        public Code128B()
        {
            bdType = BarCodeType.CODE128B;
            bdTypeName = "Code-128 B";
            bdStyle &= ~BCS_2STARTCHARS;
        }

        public override char CalcCheckChar(char[] text, int cc)
        {
            return s_C128CheckChar(1, false, text, cc);
        }
    }

    internal class Code128C : EAN128C
    {
        public Code128C()
        {
            bdType = BarCodeType.CODE128C;
            bdTypeName = "Code-128 C";
            bdStyle &= ~BCS_2STARTCHARS;
        }

        public override char CalcCheckChar(char[] text, int cc)
        {
            return s_C128CheckChar(2, false, text, cc);
        }
    }
}
