/*
 * Pool keys for the Pooyan namespace, each a path beginning with PooyanGame/. Inside namespace
 * Pooyan, this class shadows the global ObjectPoolItemKey class of the same name.
 */
using System;

namespace Pooyan
{
	public static class ObjectPoolItemKey
	{
		public const String bullet = "PooyanGame/Bullet";

		public const String camera = "PooyanGame/Camera";

		public const String fox = "PooyanGame/Fox";

		public const String umbrella = "PooyanGame/Umbrella";

		public const String balloon = "PooyanGame/Balloon";

		public const String apple = "PooyanGame/Apple";

		public const String bonus = "PooyanGame/Bonus";
	}
}
