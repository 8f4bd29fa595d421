/*
 * Describes POSTNET: digits only, each built by _PNC, with two non-empty leading entries reached
 * through indices -1 and -3. It computes a mod-10 check digit and strips hyphens from the input
 * before the base validation runs.
 */
namespace BraraTia.BarCode
{
	/// <summary>
	/// Postnet
	/// </summary>
	internal class Postnet : BarCodeSpec
	{ 
		private static readonly CharDef[] _chardef_postnet=
		{
			new CharDef(1,3),
			new CharDef(0,0),
			new CharDef(2,3),
			new CharDef(0,0),
			new CharDef(0,0),
			new CharDef(0x30,_PNC(1,1,0,0,0)),
			new CharDef(0x31,_PNC(0,0,0,1,1)),
			new CharDef(0x32,_PNC(0,0,1,0,1)),
			new CharDef(0x33,_PNC(0,0,1,1,0)),
			new CharDef(0x34,_PNC(0,1,0,0,1)),
			new CharDef(0x35,_PNC(0,1,0,1,0)),
			new CharDef(0x36,_PNC(0,1,1,0,0)),
			new CharDef(0x37,_PNC(1,0,0,0,1)),
			new CharDef(0x38,_PNC(1,0,0,1,0)),
			new CharDef(0x39,_PNC(1,0,1,0,0))
		};

		public Postnet()
		{
			bdType=BarCodeType.POSTNET;
			bdTypeName="POSTNET";
			
			bdStyle=205338;
			bdLongBars=0;
			bdCharBitNum=10;
			bdCharNum=10;
			bdTextLen=10;
			bdCentralCharInd=0;    
			bdBarExtNum=1;
			bdBarExt=new byte[]{1,0,0,0}; 
			bdSpaceExtNum=1;
			bdSpaceExt=new byte[]{2,0,0,0}; 
			bdInterCharExt=0;
			bdLeftMargin=0;
			bdTopMargin=0;
			bdRightMargin=0;
			bdBottomMargin=0;
			bdCentralMargin=0;
			bdCharset=new CharDef[][]
				{
					_chardef_postnet,
					null,
					null,
				};
			bdCharsetSel=null;
			bdStyle2=0;
			bdTextLen2=0;
			bdCharset2=null;
			bdCharsetSel2=null;
		}
		/// <summary>
		/// Bits 0, 4, 8, 12 and 16 are always set, and a to e land on bits 17, 13, 9, 5 and 1; so
		/// _PNC(1,1,0,0,0) is 209169.
		/// </summary>
		private static uint _PNC(uint a,uint b,uint c,uint d,uint e)
		{
			return	(((e)<<1))|0x1|
				(((d)<<5))|0x10|
				(((c)<<9))|0x100|
				(((b)<<13))|0x1000|
				(((a)<<17))|0x10000;
		}

		public override CharDef CalcCharDef(CharDef[][] aaABC, byte[] aCharsetSel, char[] text, int ind)
		{
			char ch;
			
			if (ind < 0)
			{
				// Only -1 and -3 are accepted, mapping to entries 0 and 2; the other leading
				// entries are empty.
				if ((ind != -1) && (ind != -3))
				{
					return null;
				}
				ind = -ind - 1;
				return aaABC[0][ind];
			}
			
			if (ind < text.Length)
			{
				
				ch =text[ind];
				if (ch >= '0' && ch <= '9')
				{
					return aaABC[0][ch - '0' + 5];
				}
			}    
			return null;
		}

		public override char CalcCheckChar(char[] acText, int cc)
		{
			// Sums the digits and returns what is needed to reach a multiple of ten; for example
			// "12345" sums to 15, giving '5'.
			int result=0;
			for (int ii = 0; ii < cc; ii++)
			{           
				result = result + acText[ii]-'0';
			}
			result = result % 10;
			if  (result != 0) result=10-result;
			return (char)(result+'0');
		}

		public override char[] ValidateData(char[] data, int cc)
		{
			
			char[] data1=new char[data.Length];
			// Accepts 5 to 19 input characters, then removes hyphens, so "12345-6789" reaches the
			// base check as nine digits.
			if ((cc<5)||(cc>=20))  return null;

			int l=0;
			for (int k=0;k<cc;k++)
			{
				if (data[k] !='-')
				{
					data1[l]=data[k];
					l++;
				}
			}


			return base.ValidateData(data1, l);
		}
	}
}
