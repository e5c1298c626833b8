/*
 * Builds the three cross-promo prefabs in code and registers a factory for each under its prefab
 * name. The wall and the interstitial are full canvases whose dimmer is built inactive and whose
 * banner is placed outside the visible canvas. The node is a button row sized for the wall's list.
 * Each builder wires its close or click buttons to methods on the unit script it has just added.
 */
using DrariVo;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The cross-promo units Palantir instantiates: PalantirAppWall, its rows (PalantirAppWallNode)
    /// and PalantirInterstitial. Each unit is a canvas of its own, off screen until show() eases it in.
    /// </summary>
    public static class PalantirPrefabs
    {
        public static void Register()
        {
            // The wall and the interstitial are registered under Palantir's name constants, the
            // row node under a literal name.
            EngineHost.RegisterPrefab(Palantir.PREFAB_APP_WALL, AppWall);
            EngineHost.RegisterPrefab("PalantirAppWallNode", AppWallNode);
            EngineHost.RegisterPrefab(Palantir.PREFAB_INTERSTITIAL, Interstitial);
        }

        static GameObject AppWall()
        {
            RectTransform root = Ui.CanvasRoot("PalantirAppWall");
            PalantirAppWall wall = root.gameObject.AddComponent<PalantirAppWall>();
            // The dimmer is built fully transparent and inactive.
            wall.dimmer = Ui.Panel("Dimmer", root, 0f, 0f, 1080f, 1920f, new Color(0f, 0f, 0f, 0f));
            wall.dimmer.gameObject.SetActive(false);
            // The banner sits at y -2200, below the 1920-tall canvas. The interstitial's banner
            // sits at x 1600, past the 1080-wide canvas.
            Image banner = Ui.Panel("Banner", root, 0f, -2200f, 960f, 1600f, Ui.Rgb(0xFDFEFE), "appwall_bg");
            wall.bannerRectTransform = banner.rectTransform;
            wall.headerText = Ui.Label("Header", banner.transform, "More Games", 0f, 700f, 900f, 120f, 56);
            RectTransform content = Ui.Rect("Content", banner.transform, 0f, 0f, 900f, 1200f);
            wall.contentVerticalLayoutGroup = content.gameObject.AddComponent<VerticalLayoutGroup>();
            wall.contentContentSizeFitter = content.gameObject.AddComponent<ContentSizeFitter>();
            wall.badgeNew = Ui.Spr("badge_new");
            wall.badgeHot = Ui.Spr("badge_hot");
            // The close button calls the wall's hide method and carries a fixed X caption rather
            // than a localised key.
            Ui.Caption(Ui.Btn("ButtonCloseAppWall", banner.transform, 400f, 740f, null, wall, "hide"), "X");
            return root.gameObject;
        }

        static GameObject AppWallNode()
        {
            // Btn<T> adds the node script to the button and wires onClick to the node's OnClick.
            // With no parent, the node is built as a root object.
            PalantirAppWallNode node = Ui.Btn<PalantirAppWallNode>("PalantirAppWallNode", null, 0f, 0f, null);
            Ui.Size(node, 900f, 220f);
            Transform b = node.transform;
            // The icon is a RawImage, which shows a texture rather than a sprite.
            node.appIcon = Ui.Rect("Icon", b, -340f, 0f, 180f, 180f).gameObject.AddComponent<RawImage>();
            node.appTitle = Ui.Label("Title", b, string.Empty, 80f, 40f, 600f, 80f, 44);
            node.appDesc = Ui.Label("Description", b, string.Empty, 80f, -50f, 600f, 80f, 32);
            node.badgeContainer = Ui.Rect("Badge", b, 380f, 80f, 120f, 60f);
            node.badgeIcon = node.badgeContainer.gameObject.AddComponent<Image>();
            return node.gameObject;
        }

        static GameObject Interstitial()
        {
            RectTransform root = Ui.CanvasRoot("PalantirInterstitial");
            PalantirInterstitial unit = root.gameObject.AddComponent<PalantirInterstitial>();
            unit.dimmer = Ui.Panel("Dimmer", root, 0f, 0f, 1080f, 1920f, new Color(0f, 0f, 0f, 0f));
            unit.dimmer.gameObject.SetActive(false);
            RectTransform banner = Ui.Rect("Banner", root, 1600f, 0f, 960f, 1440f);
            unit.bannerRectTransform = banner;
            RectTransform bannerImage = Ui.Rect("ButtonInterstitialBanner", banner, 0f, 0f, 960f, 1440f);
            unit.banner = bannerImage.gameObject.AddComponent<RawImage>();
            // The whole banner image is a button that calls OnBannerClick. The close button is
            // added after it under the same banner.
            Ui.Wire(bannerImage.gameObject.AddComponent<Button>(), unit, "OnBannerClick");
            Ui.Caption(Ui.Btn("ButtonCloseInterstitial", banner, 420f, 660f, null, unit, "hide"), "X");
            return root.gameObject;
        }
    }
}
