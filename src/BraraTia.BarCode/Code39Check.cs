/*
 * Code 39 variant that adds a modulo-43 check character and reuses the base class's character
 * table.
 */
namespace BraraTia.BarCode
{
	/// <summary>
	/// Code 39 Check
	/// </summary>
	internal class Code39Check : Code39
	{
		public Code39Check()
		{
			bdType=BarCodeType.CODE39CHECK;
			bdTypeName="Code 39 Check";
			bdStyle=8728;
		}

		/// <summary>
		/// Sums a value for each of the first cc characters (digits 0–9, letters of either case
		/// 10–35, a few punctuation marks fixed values), takes the sum modulo 43 and returns the
		/// code of the table entry five places further on; for example "AB" gives 10+11 = 21, so
		/// entry 26.
		/// </summary>
		public override char CalcCheckChar(char[] acText, int cc)
		{
			int result=0,sum=0;
			int i;
			char ch,ch1;

			for (i=0;i<cc;sum+=result,i++)
			{
				ch=acText[i];
				if ((ch >= '0')&&(ch <= '9'))
				{
					result=ch-'0';
				}else if ((ch >= 'A')&&(ch <= 'Z'))
				{
					result=ch-'A'+10;
				}else if ((ch >= 'a')&&(ch <= 'z'))
				{
					result=ch-'a'+10;
				}else 
				{
					switch (ch)
					{
						case ' ':
							result=38;
							break;
						case '$':
							result=39;
							break;
						case '%':
							result=42;
							break;
						case '+':
							result=41;
							break;
						case '-':
							result=36;
							break;
						case '.':
							result=37;
							break;
						case '/':
							result=40;
							break;
							
					}
				}
				
			}
			ch1=(char)(sum %43);
			return _chardef_3of9[ch1+5]._BCGETCHARCODE();
		}
	}
}
