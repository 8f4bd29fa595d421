using System;
using System.Collections;
namespace BraraTia.BarCode
{
	/// <summary>
	/// An IEnumerator implementation for <see cref="BraraTia.BarCode.BarCodeType"/> collection.
	/// </summary>
	public class BarCodeTypeEnumerator: IEnumerator
	{
		private int _current;

		internal BarCodeTypeEnumerator()
		{
			// Starts before the first element, so Current throws until the first MoveNext moves to
			// index 0.
			_current=-1;
		}

		#region IEnumerator Interface Implementation
		public bool MoveNext()
		{
			_current++;
			// Past the end it returns false, and Current then throws until Reset.
			if (_current >= BarCode._barcodeTypeObjects.Length)
			{
				return false;
			}
			return true;
		}

		public void Reset()
		{
			_current=-1;
		}

		/// <summary>
		/// Get the current <see cref="BraraTia.BarCode.BarCodeType"/> collection.
		/// </summary>
		public object Current
		{
			get
			{
				if ((_current<0)||(_current>=BarCode._barcodeTypeObjects.Length))
				{
					throw new InvalidOperationException();
				}
				return BarCode._barcodeTypeObjects[_current];
			}
		}
		#endregion

	}
}
