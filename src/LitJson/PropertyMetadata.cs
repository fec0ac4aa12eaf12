/*
 * Value type that pairs a reflected MemberInfo with a Type and an IsField flag.
 */
using System;
using System.Reflection;

namespace LitJson
{
	internal struct PropertyMetadata
	{
		public MemberInfo Info;

		public bool IsField;

		public Type Type;
	}
}
