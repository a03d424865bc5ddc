/*
 * Exception type raised for GCAF errors, carrying a message and optionally the exception that
 * caused it.
 */
using System;

namespace BrivaRix.Eyetracking.GCAF
{
	/// <summary>
	/// Wyjątek zgłaszany przez GCAF.
	/// </summary>
	public class GCAFException : Exception
	{
		public GCAFException(string komunikat) : base(komunikat)
		{
		}

		public GCAFException(string komunikat, Exception wyjątekWewnętrzny) : base(komunikat, wyjątekWewnętrzny)
		{
		}
	}
}
