// Stand-in for Unity's UnityEngine.Internal namespace (attributes of Unity's own API).
using System;

namespace UnityEngine.Internal
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ExcludeFromDocsAttribute : Attribute { }
}
