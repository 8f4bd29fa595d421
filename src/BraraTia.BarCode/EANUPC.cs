/*
 * Shared tables and static routines for EAN and UPC symbols: per-digit definitions for sets A, B
 * and C, selector tables whose bits choose set A or B at each digit position, lookups for the main
 * symbol and for two- and five-digit add-ons, and the mod-10 check digit. Each table begins with
 * five non-digit entries, so a digit d is stored at index d+5, and small negative indices address
 * the leading entries.
 */
namespace BraraTia.BarCode
{
	/// <summary>
	/// EAN-13, EAN-8, UPC-A, UPC-E utility routines
	/// </summary>
	internal class EANUPC
	{

		public static readonly CharDef[] _chardef_eana=
		{
			new CharDef(3,17),   
			new CharDef(5,68),
			new CharDef(3,17),
			new CharDef(0,0),
			new CharDef(0,0),
			new CharDef('0',81),
			new CharDef('1',321),
			new CharDef('2',261),
			new CharDef('3',1361),
			new CharDef('4',1029),
			new CharDef('5',1281),
			new CharDef('6',1109),
			new CharDef('7',1349),
			new CharDef('8',1301),
			new CharDef('9',69)		
		};
		public static readonly CharDef[] _chardef_eanb=
		{
			new CharDef(3,17),
			new CharDef(5,68),
			new CharDef(3,17),
			new CharDef(0,0),
			new CharDef(0,0),
			new CharDef('0',1045),
			new CharDef('1',1285),
			new CharDef('2',325),
			new CharDef('3',1025),
			new CharDef('4',337),
			new CharDef('5',1345),
			new CharDef('6',17),
			new CharDef('7',257),
			new CharDef('8',65),
			new CharDef('9',277)

		};
		public static readonly CharDef[] _chardef_eanc=
		{
			 new CharDef(3,17),
			 new CharDef(5,68),
			 new CharDef(3,17), 
			 new CharDef(0,0),
			 new CharDef(0,0),
			 new CharDef('0',5380),  
			 new CharDef('1',5140),  
			 new CharDef('2',5200),  
			 new CharDef('3',4100),  
			 new CharDef('4',4432),  
			 new CharDef('5',4180),  
			 new CharDef('6',4352),  
			 new CharDef('7',4112),  
			 new CharDef('8',4160),  
			 new CharDef('9',5392)

		};

		public static readonly byte[] _ean_sel=		{0,11,13,14,19,25,28,21,22,26};
		public static readonly byte[] _add2_sel=	{0,1,2,3};
		public static readonly byte[] _add5_sel=	{24,20,18,17,12,6,3,10,9,5};


		public static readonly CharDef[] _chardef_add2a=
		{
			new CharDef(4,69),
			new CharDef(0,0),
			new CharDef(0,0),
			new CharDef(2,1),
			new CharDef(0,0),
			new CharDef('0',81),
			new CharDef('1',321),
			new CharDef('2',261),
			new CharDef('3',1361),
			new CharDef('4',1029),
			new CharDef('5',1281),
			new CharDef('6',1109),
			new CharDef('7',1349),
			new CharDef('8',1301),
			new CharDef('9',69)
		};
		public static readonly CharDef[] _chardef_add2b=
		{
			new CharDef(4,69),
			new CharDef(0,0),
			new CharDef(0,0),
			new CharDef(2,1),
			new CharDef(0,0),
			new CharDef('0',1045),
			new CharDef('1',1285),
			new CharDef('2',325),
			new CharDef('3',1025),
			new CharDef('4',337),
			new CharDef('5',1345),
			new CharDef('6',17),
			new CharDef('7',257),
			new CharDef('8',65),
			new CharDef('9',277)
		};

		public EANUPC()
        {
		}



		public static CharDef s_CalcAdd2CharDef(CharDef[][] aaABC,byte[] aCharsetSel,char[] text,int ind)
		{
			int first2;
			byte first2sel;
			int first=0,i;

			// Negative indices -1 to -4 return leading entries 0 to 3. text[0] and text[1] are
			// read before ind is checked, so text needs at least two digits.
			if((ind < 0)&&(ind >= -4))
			{
				ind=-ind-1;
				return aaABC[0][ind];
			}
			first2=(text[0]-'0')*10+(text[1]-'0');
			// The two-digit value modulo 4 picks a selector. Bit 1 chooses set A or B for the
			// first digit and bit 0 for the second; for example "34" uses aCharsetSel[2].
			first2sel=aCharsetSel[first2 % 4];
			if((ind != 0)&&(ind != 1))return null;

			if(ind==0)
				first=(((first2sel & 2)==0)? 0 : 1);
			else if(ind==1)
				first=(((first2sel & 1)==0)? 0 : 1);


			i=text[ind]-'0'+5;
			return aaABC[first][i];
		}
		public static CharDef s_CalcAdd5CharDef(CharDef[][] aaABC,byte[] aCharsetSel,char[] text,int ind)
		{
			int checksum;
			byte checksumsel;

			if((ind < 0)&&(ind >= -4))
			{
				ind=-ind-1;
				return aaABC[0][ind];
			}

			// Digits 0, 2 and 4 are weighted by 3 and digits 1 and 3 by 9, then the total is taken
			// mod 10; "12345" gives 27+54 = 81, so selector 1. Digit ind then tests bit 4-ind of
			// that selector.
			checksum= text[4]-'0'+text[2]-'0'+text[0]-'0';
			checksum *= 3;
			checksum += 9*(text[3]-'0'+text[1]-'0');
			checksum %= 10;

			checksumsel=aCharsetSel[checksum];
			if((ind < 0)||(ind > 4))return null;
			int first=(((checksumsel & (1 <<(4-ind))) == 0)? 0 : 1);


			int i=text[ind]-'0'+5;
			return aaABC[first][i];

		}
		public static CharDef s_CalcCharDef(CharDef[][] aaABC,byte[] aCharsetSel,char[] text,int ind)
		{
			byte sel;
			int first;

			
			// Index 0 draws nothing because the first digit only picks the selector. Positions 1–6
			// test bit 6-ind of the selector to choose set A or B, and positions 7 and beyond use
			// set C.
			if(ind ==0) return null;      
			if((ind < 0)&&(ind >= -3))
			{
				ind=-ind-1;
				return aaABC[0][ind];
			}

			if(ind >= 7)
				first=2;
			else
			{
				sel=aCharsetSel[text[0]-'0'];
				first=(((sel & (1<<(6-ind))) == 0)? 0 : 1);
			}
           
			int i=text[ind]-'0'+5;
			return aaABC[first][i];
		}

		/// <summary>
		/// Reads indices 0–11 whatever cc is, weighting odd positions by 3; "400638133393" gives
		/// 69+20 = 89, so the check digit is '1', and a total ending in 0 yields '0'.
		/// </summary>
		public static char s_CalcCheckChar(char[] acText, int cc)
		{
			int sum1 = 0;
			for (int ind = 11; ind >= 1; ind-=2)
			{
				sum1 += acText[ind] - '0';
			}

			int sum1three = 3 * sum1;
			int sum2 = 0;
			for (int ind = 10; ind >= 0; ind -=2)
			{
				sum2 += acText[ind] - '0';
			}
			int sumall = sum1three + sum2;
			int cc_mod = 10 - (sumall%10);
			if (cc_mod == 10) return '0';
			return (char)(cc_mod + '0');
		}
	}
}
