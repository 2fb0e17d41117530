/*
 * Marker PropertyAttribute that carries no settings of its own.
 */
using UnityEngine;

namespace SubjectNerd.Utilities
{
	public class EditScriptableAttribute : PropertyAttribute
	{
		public EditScriptableAttribute ()
		{

		}
	}
}
