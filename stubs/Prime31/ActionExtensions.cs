// Stand-in for Prime31's ActionExtensions (the fire helper on events).
using System;

namespace Prime31
{
	public static class ActionExtensions
	{
		public static void fire<T>(this Action<T> handler, T param)
		{
			if (handler != null)
				handler(param);
		}
	}
}
