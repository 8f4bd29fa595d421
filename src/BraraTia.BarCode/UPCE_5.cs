/*
 * Configures UPC-E with a five-digit add-on. The main symbol uses the UPCE A and B sets chosen
 * through _upce_sel, with lookups and the check digit taken from UPCE, while the add-on shares
 * EANUPC's add-on sets and _add5_sel.
 */
namespace BraraTia.BarCode
{
	/// <summary>
	/// UPC-E + 5
	/// </summary>
	internal class UPCE_5 : BarCodeSpec
	{
		public UPCE_5()
		{
			bdType=BarCodeType.UPCE_5;
			bdTypeName="UPC-E + 5";
			bdStyle=3742;
			bdLongBars=3;
			bdCharBitNum=7;
			bdCharNum=10;
			bdTextLen=8;
			bdCentralCharInd=0;
			bdBarExtNum=1;
			bdBarExt=new byte[]{1,0,0,0}; 
			bdSpaceExtNum=1;
			bdSpaceExt=new byte[]{1,0,0,0}; 
			bdInterCharExt=0;
			bdLeftMargin=9;
			bdTopMargin=1;
			bdRightMargin=5;
			bdBottomMargin=1;
			bdCentralMargin=7;
			bdCharset=new CharDef[][]
				{
					UPCE._chardef_upcea,
					UPCE._chardef_upceb,
					null,
				};
			bdCharsetSel=UPCE._upce_sel;
			bdStyle2=206;
			bdTextLen2=5;
			bdCharset2=new CharDef[][] { EANUPC._chardef_add2a,EANUPC._chardef_add2b,null };
			bdCharsetSel2=EANUPC._add5_sel;
		}
			
		public override CharDef CalcCharDef(CharDef[][] aaABC,byte[] aCharsetSel,char[] text,int ind)
		{
			return UPCE.s_CalcCharDef(aaABC,aCharsetSel,text,ind);
		}
		/// <summary>
		/// This is the same add-on routine that EAN13_5 uses, so both symbologies choose add-on
		/// sets from the five-digit checksum.
		/// </summary>
		public override CharDef CalcCharDef2(CharDef[][] aaABC,byte[] aCharsetSel,char[] text,int ind)
		{
			return EANUPC.s_CalcAdd5CharDef(aaABC,aCharsetSel,text,ind);
		}

		public override char CalcCheckChar(char[] acText, int cc)
		{

			return UPCE.s_CalcCheckChar(acText, cc);
		}

	}
}
