// Stand-in for the Odin Inspector attributes (Sirenix.OdinInspector): they only carry their arguments.
using System;

namespace Sirenix.OdinInspector
{
	/// <summary>
	/// Only Info here; Odin also defines None, Warning and Error.
	/// </summary>
	public enum InfoMessageType { Info }

	public class FoldoutGroupAttribute : Attribute
	{
		public readonly string groupName;
		public readonly int order;
		public FoldoutGroupAttribute(string groupName, int order) { this.groupName = groupName; this.order = order; }
	}

	public class InfoBoxAttribute : Attribute
	{
		public readonly string message;
		public readonly InfoMessageType infoMessageType;
		public InfoBoxAttribute(string message, InfoMessageType infoMessageType) { this.message = message; this.infoMessageType = infoMessageType; }
	}
}
