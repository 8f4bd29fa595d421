/*
 * Spec for EAN-8 with a 2-character add-on. The 8-character main text uses the EAN8 helpers and
 * EAN charsets A and C with no selection table, and the add-on is handled as in EAN-13 + 2 through
 * EANUPC.
 */
namespace BraraTia.BarCode
{
    internal class EAN8_2 : BarCodeSpec
    {
        public EAN8_2()
        {
            bdType = BarCodeType.EAN8_2;
            bdTypeName = "EAN-8 + 2";
            bdStyle = 0x0ebe;
            bdLongBars = 7;
            bdCharBitNum = 7;
            bdCharNum = 10;
            bdTextLen = 8;
            // The middle character comes after four consumed characters, if the style enables one.
            bdCentralCharInd = 4;
            bdBarExtNum = 1;
            bdBarExt = new byte[]{1,0,0,0};
            bdSpaceExtNum = 1;
            bdSpaceExt = new byte[]{1,0,0,0};
            bdInterCharExt = 0;
            // A left margin of 7 narrow units puts the first character at module 7.
            bdLeftMargin = 7;
            bdTopMargin = 1;
            bdRightMargin = 5;
            bdBottomMargin = 1;
            // An 8-module gap separates the main part from the add-on.
            bdCentralMargin = 8;
            bdCharset = new CharDef[][]{EANUPC._chardef_eana,EANUPC._chardef_eanc,null};
            bdCharsetSel = null;
            bdStyle2 = 0x00ce;
            bdTextLen2 = 2;
            bdCharset2 = new CharDef[][]{EANUPC._chardef_add2a,EANUPC._chardef_add2b,null};
            bdCharsetSel2 = EANUPC._add2_sel;
        }

        public override CharDef CalcCharDef(CharDef[] [] aaABC, byte[] aCharsetSel, char[] text, int ind)
        {
            return EAN8.s_CalcCharDef(aaABC, aCharsetSel, text, ind);
        }

        public override CharDef CalcCharDef2(CharDef[] [] aaABC, byte[] aCharsetSel, char[] text, int ind)
        {
            return EANUPC.s_CalcAdd2CharDef(aaABC, aCharsetSel, text, ind);
        }

        public override char CalcCheckChar(char[] acText, int cc)
        {
            return EAN8.s_CalcCheckChar(acText, cc);
        }
    }
}
