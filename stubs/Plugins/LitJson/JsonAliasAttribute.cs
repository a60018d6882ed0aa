// Stand-in for the JsonAlias attribute of the LitJson build the game used: the field or property
// is written under the alias, and read from the alias (and from its own name as well when
// acceptOriginal is true). decopriBaseApi sends its `_params` field as "params"; sideBizApi reads
// "name" into `itemName` and, passing false, nothing from "itemName".
using System;

namespace LitJson
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class JsonAliasAttribute : Attribute
	{
		public JsonAliasAttribute(string alias, bool acceptOriginal = true)
		{
			Alias = alias;
			AcceptOriginal = acceptOriginal;
		}

		public string Alias { get; private set; }

		public bool AcceptOriginal { get; private set; }
	}
}
