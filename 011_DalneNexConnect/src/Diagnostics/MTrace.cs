using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;
using System.Reflection;

namespace DalneNex.Connect.Diagnostics
{
	/// <summary>
	/// Simple tracing functionality
	/// </summary>
	public class MTrace
	{
		public static int IndentStep
		{
			get
			{
				lock (sm_Lock)
				{
					return sm_IndentStep;
				}
			}
			set
			{
				lock (sm_Lock)
				{
					sm_IndentStep = value;
				}
			}
		}

		/// <summary>
		/// Returns null until Init succeeds and again after Close. Callers use "On?." so that trace
		/// calls, and the string building in their arguments, are skipped while tracing is off.
		/// </summary>
		public static MTraceWriter? On
		{
			get
			{
				// There must be an alternative way to really have volatile
				// static variables - aside from applying weird offsets in
				// variable declarations
				return Volatile.Read(ref sm_Writer);
			}
		}

		// Init//Close.
		// The caller must pass the full path to the file
		public static bool Init(string fileName)
		{
			if (fileName == null)
				return false;

			if (fileName.Length == 0)
				return false;

			lock (sm_Lock)
			{
				// Only one output file per process. A second Init returns false without replacing
				// the open file.
				if (sm_Init || sm_OutputFile != null)
					return false;

				try
				{
					// We open with FileShare.Read.
					// This alows coworking with DbgView and/or other tracing listeners
					sm_OutputFile = new StreamWriter(fileName, true);
					// From StreamWriter:
					// If the file doesn't exist, this constructor creates a new file. 
					// If the file exists, this constructor appends new output data to the file.
					if (sm_OutputFile == null)
						return false;

					// AutoFlush keeps the log complete up to the last line if the host terminates
					// abruptly.
					sm_OutputFile.AutoFlush = true;
					// The writer is published only after the file is ready, so a non-null On
					// always has an output file behind it.
					Volatile.Write(ref sm_Writer, new MTraceWriter());
					sm_Init = true;
				}
				catch (Exception)
				{
					return false;
				}
			}

			return true;
		}

		public static void Close()
		{
			lock (sm_Lock)
			{
				Volatile.Write(ref sm_Writer, null);
				if (sm_OutputFile != null)
				{
					sm_OutputFile.Close();
					sm_OutputFile = null;
				}
				sm_Init = false;
			}
		}

		public static void WriteLine(string msg)
		{
			if (msg == null)
				return;

			lock (sm_Lock)
			{
				WriteLineInternal(msg);
			}
		}

		public static void WriteLine(string format, params object[] args)
		{
			if (format == null)
				return;

			lock (sm_Lock)
			{
				WriteLineInternal(string.Format(format, args));
			}
		}

		public static void WriteFuncStart(string funcName)
		{
			if (funcName == null)
				return;

			lock (sm_Lock)
			{
				WriteLineInternal("{ " + funcName);

				// The indent is clamped at zero, so unbalanced start and end calls, or a negative
				// step, never produce a negative padding.
				sm_CurrentIndent += sm_IndentStep;
				if (sm_CurrentIndent < 0)
					sm_CurrentIndent = 0;
			}
		}

		public static void WriteFuncEnd(string funcName)
		{
			if (funcName == null)
				return;

			lock (sm_Lock)
			{
				sm_CurrentIndent -= sm_IndentStep;
				if (sm_CurrentIndent < 0)
					sm_CurrentIndent = 0;

				WriteLineInternal("} " + funcName);
			}
		}

		public static string GetMethodName(MethodBase? method)
		{
			if (method == null)
				return "Unknown.Unknown";

			string className = null;
			Type type = method.ReflectedType;
			if (type != null)
			{
				className = type.Name;
			}

			string methodName = method.Name;

			StringBuilder funcName = new StringBuilder();
			funcName.Append(!string.IsNullOrEmpty(className) ? className : "Unknown");
			funcName.Append(".");
			funcName.Append(!string.IsNullOrEmpty(methodName) ? methodName : "Unknown");

			return funcName.ToString();
		}

		public static string NeverNull(string? value)
		{
			if (value == null)
				return "null";

			return value;
		}

		/// <summary>
		/// Must be called with sm_Lock held, because sm_sbHelper and the indent are shared.
		/// </summary>
		static void WriteLineInternal(string msg)
		{
			if (sm_OutputFile == null)
				return;

			sm_sbHelper.Remove(0, sm_sbHelper.Length);
			sm_sbHelper.Append(DateTime.Now.ToString());
			sm_sbHelper.Append("\t"); // The tab is the delimiter between timestamp and the rest of the message

			if (sm_CurrentIndent > 0)
				sm_sbHelper.Append(' ', sm_CurrentIndent);

			sm_sbHelper.Append(msg);
			// Write failures are swallowed so that tracing can never break the traced code.
			try
			{
				sm_OutputFile.WriteLine(sm_sbHelper.ToString());
			}
			catch (Exception)
			{
			}
		}

		public class MTraceWriter
		{
			public MTraceWriter() { }

			public void WriteLine(string? msg)
			{
				MTrace.WriteLine(msg);
			}

			public void WriteLine(string format, params object[] args)
			{
				MTrace.WriteLine(format, args);
			}

			public void WriteFuncStart(string funcName)
			{
				MTrace.WriteFuncStart(funcName);
			}

			public void WriteFuncEnd(string funcName)
			{
				MTrace.WriteFuncEnd(funcName);
			}

			public MTraceFunc GetTraceFunc(string funcName)
			{
				return new MTraceFunc(funcName);
			}

			public MTraceFunc GetTraceFunc(MethodBase method)
			{
				return new MTraceFunc(method);
			}
		}

		static bool sm_Init = false;
		static StreamWriter? sm_OutputFile = null;
		static int sm_CurrentIndent = 0; // in characters
		static int sm_IndentStep = 2; // in characters
		static object sm_Lock = new object();
		static MTraceWriter? sm_Writer = null;
		static StringBuilder sm_sbHelper = new StringBuilder();
	}

}
