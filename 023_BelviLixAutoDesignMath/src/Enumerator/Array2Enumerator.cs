/*
 * Walks every element of a two-dimensional array. It reports the flat position and both indices of
 * the current element. Current can be written back into the array unless modifications were turned
 * off at construction. MoveNext advances one flat counter and derives both indices from it, and
 * Reset, which the constructor calls, puts the counter before the first element. Reading or
 * writing Current first checks that an element is available; if not, it throws a message that
 * separates calling before the first MoveNext from calling past the end. Dispose drops the array
 * reference, so a later Reset throws.
 */
using BelviLix.AutoDesign.Math.Interfaces.Enumerator;
using System;
using System.Collections;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Math.Enumerator
{
	public class Array2Enumerator<T> : IArray2Enumerator<T>
	{
		#region Fields

		private T[,] array;
		private int length0;
		private int length1;

		private int index;
		private int index0;
		private int index1;
		private bool hasCurrent;
		private bool allowModifications;

		#endregion

		#region Constructors

		public Array2Enumerator(T[,] array, bool allowModifications = true)
		{
			if (array == null)
				throw new ArgumentNullException("array");

			this.array = array;
			length0 = this.array.GetLength(0);
			length1 = this.array.GetLength(1);

			this.allowModifications = allowModifications;

			Reset();
		}

		#endregion



		#region Properties

		public int Index { get { return index; } }
		public int Index0 { get { return index0; } }
		public int Index1 { get { return index1; } }

		#endregion



		#region IArray2Enumerator<T> Members

		object IEnumerator.Current
		{
			get { return Current; }
		}

		public T Current
		{
			get
			{
				ThrowExceptionIfNoCurrentAvailable();

				return array[index0, index1];
			}
			set
			{
				ThrowExceptionIfNoCurrentAvailable();
				ThrowExceptionIfNoModificationsAllowed();

				array[index0, index1] = value;
			}
		}

		public bool MoveNext()
		{
			index++;

			// The first dimension varies fastest. For a 2-by-3 array, index 0 gives (0,0), 1 gives
			// (1,0), 2 gives (0,1) and 5 gives (1,2). Index 6 gives index1 of 3, which ends the
			// walk.
			index1 = length0 == 0 ? length1 : index / length0;
			index0 = length0 == 0 ? 0 : index % length0;

			// An empty array has length0 of zero, so index1 is set past the end and there is no
			// current element.
			hasCurrent = index1 < length1;
			return hasCurrent;
		}

		public void Reset()
		{
			if (array == null)
				throw new InvalidOperationException("Cannot Reset after Dispose.");

			hasCurrent = false;
			index = -1;
			// A negative index0 is how ThrowExceptionIfNoCurrentAvailable recognises that MoveNext
			// has not been called yet.
			index0 = -1;
			index1 = 0;
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			array = null;
		}

		#endregion

		#region Private Methods

		private void ThrowExceptionIfNoCurrentAvailable()
		{
			if (!hasCurrent)
			{
				if (index0 < 0)
				{
					throw new InvalidOperationException("Call MoveNext() before requesting Current");
				}

				if (index1 >= length1)
				{
					throw new InvalidOperationException("No more moves left.");
				}

				throw new InvalidOperationException("No current available!");
			}
		}

		private void ThrowExceptionIfNoModificationsAllowed()
		{
			if (!allowModifications)
			{
				throw new InvalidOperationException("No modifications allowed!");
			}
		}

		#endregion
	}
}
