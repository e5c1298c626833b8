// Stand-in for TextMesh Pro's TMP_FontAsset (TMPro): a font asset known by its name.
namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.Object
    {
        public TMP_FontAsset(string name) : base(name)
        {
        }
    }
}
