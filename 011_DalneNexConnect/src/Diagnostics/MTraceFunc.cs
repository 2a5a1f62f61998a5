using System;
using System.Reflection;

namespace DalneNex.Connect.Diagnostics
{
	/// <summary>
    /// A class for writing the function start/end messages in the trace
    /// </summary>
    /// <remarks>
    /// Note: for thread safety, the same MTraceFunc object cannot be called
    /// (basically, it cannot be created) from more than one thread at the
    /// same time.
    /// </remarks>
    public class MTraceFunc : IDisposable
	{
		/// <summary>
		/// Writes the start line immediately. Dispose writes the matching end line, so use this
		/// class with "using" to keep the indentation balanced.
		/// </summary>
		public MTraceFunc(string funcName)
		{
			m_funcName = funcName;
			MTrace.WriteFuncStart(m_funcName);
		}

		public MTraceFunc(MethodBase? method)
		{
			m_funcName = MTrace.GetMethodName(method);
			MTrace.WriteFuncStart(m_funcName);
		}

		public void Dispose()
		{
			MTrace.WriteFuncEnd(m_funcName);
		}

		string m_funcName;
	}
}
