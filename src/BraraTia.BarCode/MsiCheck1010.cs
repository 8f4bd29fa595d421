namespace BraraTia.BarCode
{
	/// <summary>
	/// MSI/PlesseyCheck1010 (variation of MSI/Plessey)
	/// </summary>
	internal class MsiCheck1010  : MSI
	{
		/// <summary>
		/// MSI/Plessey (Check 10-10) name
		/// </summary>
		public static readonly string name="MSI/Plessey (Check 10-10)" ;

		public MsiCheck1010()
	
			
		{
			bdType=BarCodeType.MSIPLESSEYCHECK1010;
			bdTypeName=name;
			bdStyle=16922;
		}
		/// <summary>
		/// Calculate the 2nd check char for MSI/Plessey
		/// </summary>
		public override char Calc2ndCheckChar(char[] acText, int cc)
		{
			// The second check character uses the 10-10 variant, so this code carries two check
			// characters.
			return MsiCheckCharModulo1010Second(acText,cc);
			
		}
		/// <summary>
		///  Calculate the 1st check char for MSI/Plessey
		/// </summary>
		public override char CalcCheckChar(char[] acText, int cc)
		{
			// The first check character is modulo 10.
			return MsiCheckCharModulo10(acText,cc);
		}

	}

	
}
