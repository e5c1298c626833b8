// Stand-in for Unity's Font and Material (UnityEngine): named assets; a font carries its material.
namespace UnityEngine
{
    public class Material : Object
    {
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
