/*
 * Describes Royal Mail RM4SCC: a 41-entry table of packed patterns for digits and capital letters,
 * a packing helper, a case-insensitive lookup, a row-and-column check character, and validation
 * that drops spaces before the base checks.
 */
namespace BraraTia.BarCode
{
	/// <summary>
	/// Royal Mail
	/// </summary>
	internal class RoyalMail : BarCodeSpec
	{ 
		private static readonly CharDef[] _chardef_royalmail=
		{
			new CharDef(0x82,40),
			new CharDef(0,0),
			new CharDef(0x81,7),
			new CharDef(0,0),
			new CharDef(0,0),
			new CharDef(0xb0,_RMC(0,0,3,3)),
			new CharDef(0xb1,_RMC(0,1,2,3)),
			new CharDef(0xb2,_RMC(0,1,3,2)),
			new CharDef(0xb3,_RMC(1,0,2,3)),
			new CharDef(0xb4,_RMC(1,0,3,2)),
			new CharDef(0xb5,_RMC(1,1,2,2)),
			new CharDef(0xb6,_RMC(0,2,1,3)),
			new CharDef(0xb7,_RMC(0,3,0,3)),
			new CharDef(0xb8,_RMC(0,3,1,2)),
			new CharDef(0xb9,_RMC(1,2,0,3)),
			new CharDef(0xc1,_RMC(1,2,1,2)),
			new CharDef(0xc2,_RMC(1,3,0,2)),
			new CharDef(0xc3,_RMC(0,2,3,1)),
			new CharDef(0xc4,_RMC(0,3,2,1)),
			new CharDef(0xc5,_RMC(0,3,3,0)),
			new CharDef(0xc6,_RMC(1,2,2,1)),
			new CharDef(0xc7,_RMC(1,2,3,0)),
			new CharDef(0xc8,_RMC(1,3,2,0)),
			new CharDef(0xc9,_RMC(2,0,1,3)),
			new CharDef(0xca,_RMC(2,1,0,3)),
			new CharDef(0xcb,_RMC(2,1,1,2)),
			new CharDef(0xcc,_RMC(3,0,0,3)),
			new CharDef(0xcd,_RMC(3,0,1,2)),
			new CharDef(0xce,_RMC(3,1,0,2)),
			new CharDef(0xcf,_RMC(2,0,3,1)),
			new CharDef(0xd0,_RMC(2,1,2,1)),
			new CharDef(0xd1,_RMC(2,1,3,0)),
			new CharDef(0xd2,_RMC(3,0,2,1)),
			new CharDef(0xd3,_RMC(3,0,3,0)),
			new CharDef(0xd4,_RMC(3,1,2,0)),
			new CharDef(0xd5,_RMC(2,2,1,1)),
			new CharDef(0xd6,_RMC(2,3,0,1)),
			new CharDef(0xd7,_RMC(2,3,1,0)),
			new CharDef(0xd8,_RMC(3,2,0,1)),
			new CharDef(0xd9,_RMC(3,2,1,0)),
			new CharDef(0xda,_RMC(3,3,0,0)),
		};


		public RoyalMail()
		{
			bdType=BarCodeType.ROYALMAIL;
			bdTypeName="Royal Mail (RM4SCC)";

			bdStyle=205338;
			bdLongBars=0;
			bdCharBitNum=8;
			bdCharNum=36;
			bdTextLen=10;
			bdCentralCharInd=0;    
			bdBarExtNum=1;
			bdBarExt=new byte[]{1,0,0,0}; 
			bdSpaceExtNum=1;
			bdSpaceExt=new byte[]{1,0,0,0}; 
			bdInterCharExt=0;
			bdLeftMargin=1;
			bdTopMargin=1;
			bdRightMargin=1;
			bdBottomMargin=1;
			bdCentralMargin=0;
			bdCharset=new CharDef[][]
				{
					_chardef_royalmail,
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
		/// Each argument (0 to 3 in the table) is placed at bits 22, 16, 10 and 4 for a to d, with
		/// bits 21, 15, 9 and 3 always set.
		/// </summary>
		private static uint _RMC(uint a,uint b,uint c,uint d)
		{
			return	(((d)<<4))|0x8|
				(((c)<<10))|0x200|
				(((b)<<16))|0x8000|
				(((a)<<22))|0x200000;
		}
		public override CharDef CalcCharDef(CharDef[][] aaABC, byte[] aCharsetSel, char[] text, int ind)
		{
			char ch;
			
			// Negative indices -1 and -3 return leading entries 0 and 2; any other negative index
			// gives null.
			if (ind < 0)
			{
				if ((ind != -1) && (ind != -3))
				{
					return null;
				}
				ind = -ind - 1;
				return aaABC[0][ind];
			}
			
			if (ind < text.Length)
			{
				
				// The high bit is cleared and lower case is folded to upper case, so digits map to
				// entries 5–14 and letters to entries 15–40.
				ch = (char)(0x7f&text[ind]);
				if (ch >= 'a' && ch <= 'z')
				{
					ch = (char)(ch - 'a' + 'A');
				}
				if (ch >= '0' && ch <= '9')
				{
					return aaABC[0][ch - '0' + 5];
				}
				if (ch >= 'A' && ch <= 'Z')
				{
					return aaABC[0][ch - 'A' + 15];
				}
			}    
			return null;
		}

		/// <summary>
		/// Each character value (digits 0–9, letters 10–35) becomes a row v/6+1 and a column v%6+1,
		/// with 6 wrapped to 0. The row and column sums, taken modulo 6 with 0 read as 6, pick the
		/// check character.
		/// </summary>
		public override char CalcCheckChar(char[] acText, int cc)
		{
			int result,row,col,r2=0,c2=0;
			for (int ii = 0; ii < cc; ii++)
			{
				char ch = (char)(0x7f & acText[ii]);
				if (ch >= 'a' && ch <= 'z')
				{
					ch = (char)(ch - 'a' + 'A');
				}
				if (ch >= '0' && ch <= '9')
				{
					result = ch - '0';
				}
				else    //ch >= 'A' && ch <= 'Z'
				{
					result = ch - 'A' + 10;
				}

				col = (result % 6) + 1;
				if (col == 6) col = 0;
				row = (result / 6) + 1;
				if (row == 6) row = 0;

				r2 = r2 + row;
				c2 = c2 + col;
			}

			row = r2 % 6;
			if (row == 0) row = 6;
			col = c2 % 6;
			if (col == 0) col = 6;

			// For "AB", A gives row 2, column 5 and B gives row 2, column 0. The sums 4 and 5 give
			// (4-1)*6+5-1 = 22, which is returned as 'M'.
			result = (row - 1) * 6 + col - 1;
			if (result <= 9)
			{
				return (char)(result + '0');
			}
			else
			{//result >= 10
				return (char)(result + 'A' - 10);
			}
		}

		public override char[] ValidateData(char[] data, int cc)
		{
			
			char[] data1=new char[data.Length];
			// Accepts 1 to 29 input characters and passes only the non-space ones, with their
			// count, to the base validation.
			if ((cc<1)||(cc>=30))  return null;

			int l=0;
			for (int k=0;k<cc;k++)
			{
				if (data[k] !=' ')
				{
					data1[l]=data[k];
					l++;
				}
			}


			return base.ValidateData(data1, l);
		}

	}
}
