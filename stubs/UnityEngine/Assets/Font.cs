// Stand-in for Unity's Font and Material (UnityEngine): named assets; a font carries its material, a material its colour.
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        public Material(string name)
        {
            this.name = name;
        }
    }

    public class Font : Object
    {
        public Material material;

        public Font(string name)
        {
            this.name = name;
            material = new Material(name);
        }
    }
}
