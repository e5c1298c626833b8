// Stand-in for Voxel Busters' Native Plugins sharing (VoxelBusters.NativePlugins): prints the sheet and answers closed.
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eShareResult
    {
        CLOSED
    }

    public delegate void SharingCompletion(eShareResult result);

    public class Sharing
    {
        public void ShowView(ShareSheet shareSheet, SharingCompletion onCompletion)
        {
            string image = shareSheet.Image == null ? "no image" : "image " + shareSheet.Image.width + "x" + shareSheet.Image.height;
            EngineHost.Print("share: " + shareSheet.Text + " " + image);
            if (onCompletion != null)
            {
                onCompletion(eShareResult.CLOSED);
            }
        }
    }
}
