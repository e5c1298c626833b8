// Stand-in for Voxel Busters' Native Plugins ShareSheet (VoxelBusters.NativePlugins): the text and image to share.
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class ShareSheet
    {
        public string Text;

        internal Texture2D Image;

        public void AttachImage(Texture2D texture)
        {
            Image = texture;
        }
    }
}
