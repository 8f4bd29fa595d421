/*
 * Spec for UPC-A with a 5-character add-on. The 12-character main text uses the UPCA helpers and
 * EAN charsets, and the add-on uses EANUPC's add-on charsets with the 5-character selection table
 * and s_CalcAdd5CharDef.
 */
namespace BraraTia.BarCode
{
    internal class UPCA_5 : BarCodeSpec
    {
        public UPCA_5()
        {
            bdType = BarCodeType.UPCA_5;
            bdTypeName = "UPC-A + 5";
            bdStyle = 0x0f3e;
            bdLongBars = 31;
            bdCharBitNum = 7;
            bdCharNum = 10;
            bdTextLen = 12;
            // The middle character comes after six consumed characters, if the style enables one.
            bdCentralCharInd = 6;
            bdBarExtNum = 1;
            bdBarExt = new byte[]{1,0,0,0};
            bdSpaceExtNum = 1;
            bdSpaceExt = new byte[]{1,0,0,0};
            bdInterCharExt = 0;
            // A left margin of 9 narrow units places the first character at module 9.
            bdLeftMargin = 9;
            bdTopMargin = 1;
            bdRightMargin = 5;
            bdBottomMargin = 1;
            // A 9-module gap separates the main part from the add-on.
            bdCentralMargin = 9;
            bdCharset = new CharDef[][]{EANUPC._chardef_eana,EANUPC._chardef_eanb,EANUPC._chardef_eanc};
            bdCharsetSel = EANUPC._ean_sel;
            bdStyle2 = 0x00ce;
            bdTextLen2 = 5;
            bdCharset2 = new CharDef[][]{EANUPC._chardef_add2a,EANUPC._chardef_add2b,null};
            bdCharsetSel2 = EANUPC._add5_sel;
        }

        public override CharDef CalcCharDef(CharDef[] [] aaABC, byte[] aCharsetSel, char[] text, int ind)
        {
            return UPCA.s_CalcCharDef(aaABC, aCharsetSel, text, ind);
        }

        public override CharDef CalcCharDef2(CharDef[] [] aaABC, byte[] aCharsetSel, char[] text, int ind)
        {
            return EANUPC.s_CalcAdd5CharDef(aaABC, aCharsetSel, text, ind);
        }

        public override char CalcCheckChar(char[] acText, int cc) {
            return UPCA.s_CalcCheckChar(acText, cc);
        }
    }
}
