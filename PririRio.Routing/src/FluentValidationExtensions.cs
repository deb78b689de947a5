/*
 * Formats a FluentValidation result as one string: a fixed message when valid, or a prefix
 * followed by each failure on its own line; a null result throws ArgumentNullException.
 */
using System;
using System.Text;
using FluentValidation.Results;
using PririRio.DataContracts;

namespace PririRio.Routing
{
	public static class FluentValidationExtensions
	{
		public static string ToErrorString(this ValidationResult result)
		{
			if (result == null)
			{
				throw new ArgumentNullException("ValidationResult");
			}

			if (result.IsValid)
			{
				return "ValidationResult: Valid.";
			}

			var errorString = new StringBuilder("ValidationResult: Invalid. Errors: ");

			foreach (var failure in result.Errors)
			{
				errorString.AppendLine(failure.ToString());
			}

			return errorString.ToString();
		}
	}
}
