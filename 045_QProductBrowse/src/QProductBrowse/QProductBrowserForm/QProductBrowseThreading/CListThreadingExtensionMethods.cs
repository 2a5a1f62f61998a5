using System;
using System.Collections.Generic;


namespace QProductBrowse.QProductBrowserForm.QProductBrowseThreading
{
  /// <summary>
  /// Sorting helpers that ignore InvalidOperationException, which List.Sort throws when a comparer
  /// fails; the list may then be left partly sorted.
  /// </summary>
  internal static class CListThreadingExtensionMethods
  {
    /// <summary>
    /// Sorts the list without throwing an exception when the thread collides.
    /// </summary>
    public static void threadAbortSafeSort<T>(this List<T> list)
    {
      try { list.Sort(); }
      catch (InvalidOperationException) { }
    } // threadAbortSafeSort

    /// <summary>
    /// Sorts the list without throwing an exception when the thread collides.
    /// </summary>
    public static void threadAbortSafeSort<T>(this List<T> list, Comparison<T> comparison)
    {
      try { list.Sort(comparison); }
      catch (InvalidOperationException) { }
    } // threadAbortSafeSort

    /// <summary>
    /// Sorts the list without throwing an exception when the thread collides.
    /// </summary>
    public static void threadAbortSafeSort<T>(this List<T> list, IComparer<T> comparer)
    {
      try { list.Sort(comparer); }
      catch (InvalidOperationException) { }
    } // threadAbortSafeSort

    /// <summary>
    /// Sorts the list without throwing an exception when the thread collides.
    /// </summary>
    public static void threadAbortSafeSort<T>(this List<T> list, int index, int count,
        IComparer<T> comparer)
    {
      try { list.Sort(index, count, comparer); }
      catch (InvalidOperationException) { }
    } // threadAbortSafeSort
  } // CListThreadingExtensionMethods
} // namespace
