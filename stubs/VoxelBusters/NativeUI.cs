// Stand-in for Voxel Busters' Native Plugins UI (VoxelBusters.NativePlugins): where a popover points; nothing to show on this host.
namespace VoxelBusters.NativePlugins
{
    public class NativeUI
    {
        public void SetPopoverPointAtLastTouchPosition()
        {
        }
    }
}
