// Stand-in for Voxel Busters' Native Plugins binding (VoxelBusters.NativePlugins.NPBinding): the device's share sheet and popover anchor.
namespace VoxelBusters.NativePlugins
{
    public static class NPBinding
    {
        private static Sharing sharing = new Sharing();
        private static NativeUI ui = new NativeUI();

        public static Sharing Sharing
        {
            get { return sharing; }
        }

        public static NativeUI UI
        {
            get { return ui; }
        }
    }
}
