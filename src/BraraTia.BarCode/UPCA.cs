/*
 * Defines UPC-A on its own and with a two-digit add-on. Both lay out 12 digits with the centre
 * guard after the sixth, left digits from the set A table and right digits from the set C table,
 * and share one modulo 10 check routine. The add-on variant also supplies add-on tables and a
 * selector and sends add-on lookup to an EANUPC helper.
 */
namespace BraraTia.BarCode
{
    internal class UPCA : BarCodeSpec
    {
        public UPCA()
        {
            bdType = BarCodeType.UPCA;
            bdTypeName = "UPC-A";
            bdStyle = 0x0b3e;
            bdLongBars = 31;
            bdCharBitNum = 7;
            bdCharNum = 10;
            bdTextLen = 12;
            bdCentralCharInd = 6;
            bdBarExtNum = 1;
            bdBarExt = new byte[]{1,0,0,0};
            bdSpaceExtNum = 1;
            bdSpaceExt = new byte[]{1,0,0,0};
            bdInterCharExt = 0;
            bdLeftMargin = 9;
            bdTopMargin = 1;
            bdRightMargin = 7;
            bdBottomMargin = 1;
            bdCentralMargin = 0;
            bdCharset = new CharDef[][]{EANUPC._chardef_eana,EANUPC._chardef_eanb,EANUPC._chardef_eanc};
            bdCharsetSel = EANUPC._ean_sel;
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
            if (ind < 0 && ind >= -3)
                return aaABC[0][-ind - 1];
            // Unlike EAN-8, this spec has three tables, so the right half is at index 2; digit d
            // maps to row d + 5.
            return aaABC[(ind < 6) ? 0 : 2][text[ind] - '0' + 5];
        }

        // modulo 10 of the first cc digits, weighted 3 and 1 from the right
        public static char s_CalcCheckChar(char[] acText, int cc)
        {
            int sum = 0;
            // For "03600029145" the weights from the right are 3, 1, 3 and so on, the sum is 58,
            // and the check is '2'.
            for (int ind = cc - 1, weight = 3; ind >= 0; ind--, weight = 4 - weight)
                sum += (acText[ind] - '0') * weight;
            // The outer % 10 turns a remainder of 0 into '0' instead of 10.
            return (char)((10 - sum % 10) % 10 + '0');
        }
    }

    /// <summary>
    /// Shares UPCA's lookup and check routines for the main text and adds a two-char add-on.
    /// </summary>
    internal class UPCA_2 : BarCodeSpec
    {
        public UPCA_2()
        {
            bdType = BarCodeType.UPCA_2;
            bdTypeName = "UPC-A + 2";
            bdStyle = 0x0f3e;
            bdLongBars = 31;
            bdCharBitNum = 7;
            bdCharNum = 10;
            bdTextLen = 12;
            bdCentralCharInd = 6;
            bdBarExtNum = 1;
            bdBarExt = new byte[]{1,0,0,0};
            bdSpaceExtNum = 1;
            bdSpaceExt = new byte[]{1,0,0,0};
            bdInterCharExt = 0;
            bdLeftMargin = 9;
            bdTopMargin = 1;
            bdRightMargin = 5;
            bdBottomMargin = 1;
            bdCentralMargin = 9;
            bdCharset = new CharDef[][]{EANUPC._chardef_eana,EANUPC._chardef_eanb,EANUPC._chardef_eanc};
            bdCharsetSel = EANUPC._ean_sel;
            bdStyle2 = 0x00ce;
            // SetAddOnText accepts only texts of exactly two chars.
            bdTextLen2 = 2;
            bdCharset2 = new CharDef[][]{EANUPC._chardef_add2a,EANUPC._chardef_add2b,null};
            bdCharsetSel2 = EANUPC._add2_sel;
        }

        public override CharDef CalcCharDef(CharDef[] [] aaABC, byte[] aCharsetSel, char[] text, int ind)
        {
            return UPCA.s_CalcCharDef(aaABC, aCharsetSel, text, ind);
        }

        public override CharDef CalcCharDef2(CharDef[] [] aaABC, byte[] aCharsetSel, char[] text, int ind)
        {
            // Add-on chars go through the add-on tables and selector passed in, not the main
            // text's.
            return EANUPC.s_CalcAdd2CharDef(aaABC, aCharsetSel, text, ind);
        }

        public override char CalcCheckChar(char[] acText, int cc)
        {
            return UPCA.s_CalcCheckChar(acText, cc);
        }
    }
}
