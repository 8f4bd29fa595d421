/*
 * Sets up EAN-128 set A: it fills every spec field with set A's layout, then sends char lookup and
 * check-char calculation to the shared Code 128 helpers with set 0 and the EAN flag on.
 */
namespace BraraTia.BarCode
{
    internal class EAN128A : EAN128
    {
        public EAN128A()
        {
            bdType = BarCodeType.EAN128A;
            bdTypeName = "EAN-128 A";
            bdStyle = 45850;
            bdLongBars = 0;
            bdCharBitNum = 6;
            bdCharNum = 103;
            bdTextLen = 0;
            bdCentralCharInd = 0;
            bdBarExtNum = 4;
            bdBarExt = new byte[]{1,2,3,4};
            bdSpaceExtNum = 4;
            bdSpaceExt = new byte[]{1,2,3,4};
            bdInterCharExt = 0;
            bdLeftMargin = 6;
            bdTopMargin = 1;
            bdRightMargin = 6;
            bdBottomMargin = 1;
            bdCentralMargin = 0;
            // All three set tables are given, but CalcCharDef looks chars up only in row 0.
            bdCharset = new CharDef[][]{_chardef_ean128_a,_chardef_ean128_b,_chardef_ean128_c};
            bdCharsetSel = null;
            bdStyle2 = 0;
            bdTextLen2 = 0;
            bdCharset2 = null;
            bdCharsetSel2 = null;
        }

        public override CharDef CalcCharDef(CharDef[][] aaABC, byte[] aCharsetSel, char[] text, int ind)
        {
            return s_C128CharDef(0, aaABC, text, ind);
        }

        public override char CalcCheckChar(char[] text, int cc)
        {
            // With the EAN flag on, FNC1's value 102 is weighted 1 in the sum before the data.
            return s_C128CheckChar(0, true, text, cc);
        }
    }
}
