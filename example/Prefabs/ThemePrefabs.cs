using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Prefabs/Themes/Theme_0 … Theme_8 (GameTheme with its colours and tile colour bank) and each
    /// theme's particle effects.
    /// </summary>
    public static class ThemePrefabs
    {
        public const int ThemeCount = 9;

        /// <summary>Effects each theme has, named "&lt;id&gt;_Efx_&lt;name&gt;".</summary>
        public static readonly string[] Effects = { "HighNumber1", "HighNumber2", "DotExplode1", "TileExplode" };

        /// <summary>Hue (0..1) each theme's colours are drawn around, in ThemeManager.Theme order.</summary>
        static readonly float[] hues = { 0.58f, 0.62f, 0.52f, 0.12f, 0.93f, 0.05f, 0.75f, 0.88f, 0.50f };

        public static void Register()
        {
            for (int i = 0; i < ThemeCount; i++)
            {
                int id = i;
                EngineHost.RegisterPrefab("Prefabs/Themes/Theme_" + id, () => Theme(id));
                for (int e = 0; e < Effects.Length; e++)
                {
                    string name = id + "_Efx_" + Effects[e];
                    EngineHost.RegisterPrefab("Prefabs/Efx/" + name, () => Effect(name));
                }
            }
        }

        static GameObject Theme(int id)
        {
            GameObject go = Ui.Obj("Theme_" + id);
            GameTheme theme = go.AddComponent<GameTheme>();
            float h = hues[id];
            bool dark = id == 1 || id == 2 || id == 5 || id == 6;
            theme.gridBox1 = Hsv(h, 0.15f, dark ? 0.25f : 0.92f);
            theme.gridBox2 = Hsv(h, 0.20f, dark ? 0.32f : 0.85f);
            theme.powerupButtonAvailable = Hsv(h, 0.7f, 0.9f);
            theme.powerupButtonUnavailable = Hsv(h, 0.1f, 0.5f);
            GameObject bank = PuzzlePrefabs.ColourBank(id);
            bank.transform.SetParent(go.transform, false);
            theme.tileColourBank = bank.GetComponent<TileColourBank>();
            return go;
        }

        /// <summary>
        /// Fourteen tile colours for a theme: a walk round the colour wheel from its hue; from
        /// value 8 on the tiles get an inner colour.
        /// </summary>
        public static List<TileColor> TileColours(int themeId)
        {
            List<TileColor> list = new List<TileColor>();
            float h = hues[themeId];
            for (int i = 0; i < 14; i++)
            {
                TileColor c = new TileColor();
                float hue = (h + i * 0.07f) % 1f;
                c.outerColor = Hsv(hue, 0.55f, 0.95f - (i % 3) * 0.1f);
                c.containsInnerColor = i >= 7;
                c.innerColor = Hsv(hue, 0.25f, 1f);
                c.textColor = i < 7 ? new Color(0.196f, 0.266f, 0.384f) : Color.white;
                list.Add(c);
            }
            return list;
        }

        /// <summary>
        /// A particle effect: a one-second ParticleSystem (not looping, its renderer comes with it) with
        /// the game's ParticleSortingLayer on the default layer.
        /// </summary>
        static GameObject Effect(string name)
        {
            GameObject go = Ui.Obj(name);
            ParticleSystem.MainModule main = go.AddComponent<ParticleSystem>().main;
            main.duration = 1f;
            go.AddComponent<ParticleSortingLayer>().sortLayerOrder = 20;
            return go;
        }

        public static Color Hsv(float h, float s, float v)
        {
            h = (h % 1f + 1f) % 1f * 6f;
            int sector = (int)h;
            float f = h - sector;
            float p = v * (1f - s);
            float q = v * (1f - s * f);
            float t = v * (1f - s * (1f - f));
            switch (sector)
            {
                case 0: return new Color(v, t, p);
                case 1: return new Color(q, v, p);
                case 2: return new Color(p, v, t);
                case 3: return new Color(p, q, v);
                case 4: return new Color(t, p, v);
                default: return new Color(v, p, q);
            }
        }
    }
}
