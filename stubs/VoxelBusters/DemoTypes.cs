// Stand-in for the Voxel Busters Native Plugins types that only the plugin's Demo scripts name
// (declarations only).
using System;

namespace VoxelBusters.NativePlugins
{
	public class AddressBookContact
	{
	}

	public class Leaderboard
	{
	}

	public enum eLeaderboardTimeScope
	{
		GLOBAL
	}

	public enum NotificationType
	{
		None
	}
}

namespace VoxelBusters.NativePlugins.Demo
{
	public class NPDisabledFeatureDemo
	{
	}
}

namespace VoxelBusters.Utility
{
	public class GUIScrollView
	{
	}

	public class EnumMaskFieldAttribute : Attribute
	{
		public EnumMaskFieldAttribute(Type _enumType)
		{
		}
	}
}
