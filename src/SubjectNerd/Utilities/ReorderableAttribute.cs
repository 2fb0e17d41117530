/*
 * PropertyAttribute carrying three read-only options set by its constructors: a header string, a
 * zero-index flag and a single-line flag.
 */
using UnityEngine;

namespace SubjectNerd.Utilities
{
	public class ReorderableAttribute : PropertyAttribute
	{
		public string ElementHeader { get; protected set; }
		public bool HeaderZeroIndex { get; protected set; }
		public bool ElementSingleLine { get; protected set; }

		public ReorderableAttribute ()
		{
			ElementHeader = string.Empty;
			HeaderZeroIndex = false;
			ElementSingleLine = false;
		}

		/// <summary>
		/// Given a header, the zero-index flag defaults to true, while the parameterless
		/// constructor leaves it false with an empty header.
		/// </summary>
		public ReorderableAttribute (string headerString, bool isZeroIndex = true, bool isSingleLine = false)
		{
			ElementHeader = headerString;
			HeaderZeroIndex = isZeroIndex;
			ElementSingleLine = isSingleLine;
		}
	}
}
