/*
 * Lists assignment difficulty levels, with None as the zero default.
 */
using System.Runtime.Serialization.Formatters.Binary;

public enum AssignmentType
{
	None		= 0,
	Easy,
	Medium,
	Hard,
};  // AssignmentType
