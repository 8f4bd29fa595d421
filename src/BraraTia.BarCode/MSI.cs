using System;

namespace BraraTia.BarCode
{
	/// <summary>
	/// MSI/Plessey
	/// </summary>
	internal class MSI : BarCodeSpec
	{
		/// <summary>
		/// MSI/Plessey name
		/// </summary>
		public static readonly string name="MSI/Plessey";

		// Each digit is 4 bits, most significant first; a 0 bit is a narrow bar and a wide space (12),
		// a 1 bit a wide bar and a narrow space (21).
		private static readonly CharDef[] _chardef_msi=
		{
			_BCMWIDTHS(2,21),	// start
			new CharDef(0,0),
			_BCMWIDTHS(3,121),	// stop
			new CharDef(0,0),
			new CharDef(0,0),
			_BCMWIDTHS('0',12121212),
			_BCMWIDTHS('1',12121221),
			_BCMWIDTHS('2',12122112),
			_BCMWIDTHS('3',12122121),
			_BCMWIDTHS('4',12211212),
			_BCMWIDTHS('5',12211221),
			_BCMWIDTHS('6',12212112),
			_BCMWIDTHS('7',12212121),
			_BCMWIDTHS('8',21121212),
			_BCMWIDTHS('9',21121221)
		};

		public MSI()
		{
			bdType=BarCodeType.MSIPLESSEY;
			bdTypeName=name;
			// No check char in plain MSI; the subclasses add BCS_CHECKCHAR.
			bdStyle=BCS_STARTCHAR|BCS_STOPCHAR|BCS_CONTINUOUS;
			bdLongBars=0;
			// Four bits per digit, each a bar and a space, makes eight elements: hence the
			// eight-figure widths.
			bdCharBitNum=8;
			bdCharNum=10;
			bdTextLen=0;
			bdCentralCharInd=0;
			bdBarExtNum=2;
			bdBarExt=new byte[]{1,2,0,0};
			bdSpaceExtNum=2;
			bdSpaceExt=new byte[]{1,2,0,0};
			bdInterCharExt=0;
			bdLeftMargin=12;
			bdTopMargin=1;
			bdRightMargin=12;
			bdBottomMargin=1;
			bdCentralMargin=0;
			bdCharset=new CharDef[][]
				{
					_chardef_msi,
					null,
					null,
				};
			bdCharsetSel=null;
			bdStyle2=0;
			bdTextLen2=0;
			bdCharset2=null;
			bdCharsetSel2=null;
		}

		public override CharDef CalcCharDef(CharDef[][] aaABC, byte[] aCharsetSel, char[] text, int ind)
		{
			if (ind < 0 && ind >= -3)
			{
				return aaABC[0][-ind - 1];
			}
			if (ind < text.Length && text[ind] >= '0' && text[ind] <= '9')
			{
				return aaABC[0][text[ind] - '0' + 5];
			}
			return null;
		}

		/// <summary>
		/// Modulo 10 (Luhn): from the right every other digit doubled, the digits of the products summed
		/// </summary>
		protected static char MsiCheckCharModulo10(char[] acText, int cc)
		{
			int sum=0;
			// doubled alternates 1, 0 starting at the rightmost digit. The shift doubles, and
			// since d is at most 18, d/10 + d%10 is its digit sum. For example, "1234" gives
			// 8+3+4+1 = 16, so the check digit is 4.
			for (int i=cc-1,doubled=1;i>=0;i--,doubled=1-doubled)
			{
				int d=(acText[i]-'0')<<doubled;
				sum+=d/10+d%10;
			}
			// The outer %10 turns a sum that is a multiple of 10 into '0'.
			return (char)((10-sum%10)%10+'0');
		}

		/// <summary>
		/// Modulo 11 with IBM's weights 2 to 7 from the right. A check value of 10 has no digit:
		/// it is written as 0, as the single-digit modulo 11 checks such as Brazil's CPF do.
		/// </summary>
		protected static char MsiCheckCharModulo11(char[] acText, int cc)
		{
			int sum=0;
			// Weights repeat 2..7. For example, "1234" gives 8+9+8+5 = 30, 30 % 11 = 8, so the
			// check digit is 3.
			for (int i=cc-1,weight=2;i>=0;i--,weight=(weight==7)?2:weight+1)
			{
				sum+=(acText[i]-'0')*weight;
			}
			return (char)((11-sum%11)%11%10+'0');
		}

		/// <summary>
		/// The modulo 10 of the data followed by its modulo 10
		/// </summary>
		protected static char MsiCheckCharModulo1010Second(char[] acText, int cc)
		{
			// Only the second check char is returned; the first has to be computed separately.
			return MsiCheckCharModulo10Following(acText,cc,MsiCheckCharModulo10(acText,cc));
		}

		/// <summary>
		/// The modulo 10 of the data followed by the check char first
		/// </summary>
		protected static char MsiCheckCharModulo10Following(char[] acText, int cc, char first)
		{
			// A copy, so the caller's buffer is untouched. acText must hold at least cc chars.
			char[] text=new char[cc+1];
			Array.Copy(acText,text,cc);
			text[cc]=first;
			return MsiCheckCharModulo10(text,cc+1);
		}
	}

	/// <summary>
	/// MSI/Plessey Check 10 (variation of MSI/Plessey)
	/// </summary>
	internal class MsiCheck10 : MSI
	{
		/// <summary>
		/// new hides MSI.name; the constructor puts this one in bdTypeName.
		/// </summary>
		public static readonly new string name="MSI/Plessey (Check 10)";

		public MsiCheck10()
		{
			bdType=BarCodeType.MSIPLESSEYCHECK10;
			bdTypeName=name;
			bdStyle=BCS_STARTCHAR|BCS_STOPCHAR|BCS_CONTINUOUS|BCS_CHECKCHAR;
		}

		public override char CalcCheckChar(char[] acText, int cc)
		{
			return MsiCheckCharModulo10(acText,cc);
		}
	}

	/// <summary>
	/// MSI/Plessey Check 11 (variation of MSI/Plessey)
	/// </summary>
	internal class MsiCheck11 : MSI
	{
		public static readonly new string name="MSI/Plessey (Check 11)";

		public MsiCheck11()
		{
			bdType=BarCodeType.MSIPLESSEYCHECK11;
			bdTypeName=name;
			bdStyle=BCS_STARTCHAR|BCS_STOPCHAR|BCS_CONTINUOUS|BCS_CHECKCHAR;
		}

		public override char CalcCheckChar(char[] acText, int cc)
		{
			return MsiCheckCharModulo11(acText,cc);
		}
	}

	/// <summary>
	/// MSI/Plessey Check 11-10 (variation of MSI/Plessey)
	/// </summary>
	internal class MsiCheck1110 : MSI
	{
		public static readonly new string name="MSI/Plessey (Check 11-10)";

		public MsiCheck1110()
		{
			bdType=BarCodeType.MSIPLESSEYCHECK1110;
			bdTypeName=name;
			bdStyle=BCS_STARTCHAR|BCS_STOPCHAR|BCS_CONTINUOUS|BCS_CHECKCHAR|BCS_2CHECKCHARS;
		}

		public override char Calc2ndCheckChar(char[] acText, int cc)
		{
			// The modulo 10 over the data followed by the modulo 11 char, the same char
			// CalcCheckChar returns.
			return MsiCheckCharModulo10Following(acText,cc,MsiCheckCharModulo11(acText,cc));
		}

		public override char CalcCheckChar(char[] acText, int cc)
		{
			return MsiCheckCharModulo11(acText,cc);
		}
	}
}
