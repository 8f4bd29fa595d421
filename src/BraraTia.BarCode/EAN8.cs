/*
 * Sets up EAN-8: eight digits with the centre guard after the fourth, left digits drawn from the
 * set A table and right digits from the set C table. The check digit comes from the UPC-A modulo
 * 10 routine.
 */
namespace BraraTia.BarCode
{
    internal class EAN8 : BarCodeSpec
    {
        public EAN8()
        {
            bdType = BarCodeType.EAN8;
            bdTypeName = "EAN-8";
            bdStyle = 0x0abe;
            bdLongBars = 7;
            bdCharBitNum = 7;
            bdCharNum = 10;
            bdTextLen = 8;
            bdCentralCharInd = 4;
            bdBarExtNum = 1;
            bdBarExt = new byte[]{1,0,0,0};
            bdSpaceExtNum = 1;
            bdSpaceExt = new byte[]{1,0,0,0};
            bdInterCharExt = 0;
            bdLeftMargin = 7;
            bdTopMargin = 1;
            bdRightMargin = 7;
            bdBottomMargin = 1;
            bdCentralMargin = 0;
            bdCharset = new CharDef[][]{EANUPC._chardef_eana,EANUPC._chardef_eanc,null};
            bdCharsetSel = null;
            bdStyle2 = 0;
            bdTextLen2 = 0;
            bdCharset2 = null;
            bdCharsetSel2 = null;
        }

        public override CharDef CalcCharDef(CharDef[] [] aaABC, byte[] aCharsetSel, char[] text, int ind)
        {
            return s_CalcCharDef(aaABC, aCharsetSel, text, ind);
        }

        public override char CalcCheckChar(char[] acText, int cc)
        {
            return s_CalcCheckChar(acText, cc);
        }

        // set A left of the centre guard, set C right of it
        public static CharDef s_CalcCharDef(CharDef[] [] aaABC, byte[] aCharsetSel, char[] text, int ind)
        {
            // Indexes -1 to -3 pick the guard rows 0 to 2 of the first table.
            if (ind < 0 && ind >= -3)
                return aaABC[0][-ind - 1];
            // Row 1 here holds the set C table, and digit d maps to row d + 5, so '7' uses row 12.
            return aaABC[(ind < 4) ? 0 : 1][text[ind] - '0' + 5];
        }

        public static char s_CalcCheckChar(char[] acText, int cc)
        {
            // The 3-1 weighting from the right fits seven digits too: "1234567" sums 60, giving
            // check '0'.
            return UPCA.s_CalcCheckChar(acText, cc);
        }
    }
}
