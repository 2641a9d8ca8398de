// Stand-in for Voxel Busters Cross Platform Native Plugins: NPBinding and the Utility binding.
// Utility lives in the global namespace: the Demo files' `using Utility;` inside
// VoxelBusters.NativePlugins.Demo must find the namespace VoxelBusters.Utility, not a type.
using VoxelBusters.NativePlugins;

public class NPBinding
{
	static UI _ui = new UI();
	static Utility _utility = new Utility();
	static Sharing _sharing = new Sharing();

	public static UI UI { get { return _ui; } }
	public static Utility Utility { get { return _utility; } }
	public static Sharing Sharing { get { return _sharing; } }
}

public class Utility
{
	RateMyApp _rateMyApp = new RateMyApp();

	public RateMyApp RateMyApp { get { return _rateMyApp; } }
}
