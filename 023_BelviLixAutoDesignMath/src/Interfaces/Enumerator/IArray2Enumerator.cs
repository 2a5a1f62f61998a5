using System.Collections.Generic;

namespace BelviLix.AutoDesign.Math.Interfaces.Enumerator
{
	/// <summary>
	/// Enumerates a 2-dimensional array and tells the flat index and both array indices of Current.
	/// </summary>
	public interface IArray2Enumerator<T> : IEnumerator<T>
	{
		new T Current { get; set; }

		int Index { get; }

		int Index0 { get; }

		int Index1 { get; }
	}
}
