/*
 * Event argument types for progress reports, result lists and single typed results. Each takes its
 * values in the constructor and exposes them through getters only.
 */
using System;
using System.Collections.Generic;

namespace Quatetro.Services
{
	public class ProgressEventArgs : EventArgs
	{
		/// <summary>
		/// These values cannot be changed after construction.
		/// </summary>
		public bool ProgressMode { get { return m_ProgressMode; } }
		public int CurrentProgress { get { return m_CurrentProgress; } }
		public int MaxProgress { get { return m_MaxProgress; } }

		public ProgressEventArgs(bool progress, int current, int max)
		{
			m_ProgressMode = progress;
			m_CurrentProgress = current;
			m_MaxProgress = max;
		}

		private bool m_ProgressMode;
		private int m_CurrentProgress;
		private int m_MaxProgress;
	}

	/// <summary>
	/// Exposes the list passed to the constructor as Results.
	/// </summary>
	public class ResultEventArgs<T> : EventArgs
	{
		public List<T> Results { get { return m_Results; } }

		public ResultEventArgs(List<T> results)
		{
			m_Results = results;
		}

		private List<T> m_Results;
	}

	/// <summary>
	/// Carries one value of type T.
	/// </summary>
	public class TypeEventArgs<T> : EventArgs
	{
		public T Results { get { return m_Result; } }

		public TypeEventArgs(T result)
		{
			m_Result = result;
		}

		private T m_Result;
	}
}
