using System;

namespace BraraTia.BarCode
{
	/// <summary>
	/// A supported barcode type/symbology: its <see cref="BraraTia.BarCode.BarCodeType"/>, its name and its spec class.
	/// </summary>
	public class BarCodeTypeInfo
	{
		private readonly BarCodeType _barcodeType;
		private readonly string _name;
		private readonly Type _specClass;

		/// <summary>
		/// Only this assembly creates entries; callers only read the type and the name.
		/// </summary>
		internal BarCodeTypeInfo(BarCodeType barcodeType, string name, Type specClass)
		{
			_barcodeType=barcodeType;
			_name=name;
			_specClass=specClass;
		}

		public BarCodeType BarCodeType
		{
			get
			{
				return _barcodeType;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}

		internal Type GetSpecClass()
		{
			return _specClass;
		}
	}
}
