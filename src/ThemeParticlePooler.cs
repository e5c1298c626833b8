using UnityEngine;

/// <summary>
/// The Game scene's effect pool: initParticlePool fills the pool with the theme's effects, which
/// DrararioHelper.createGameObjectPrefabFromPool hands out and takes back.
/// </summary>
public class ThemeParticlePooler : MonoBehaviour
{
    // the pool name the effects' callers ask DrararioHelper for
    private const string POOL_NAME = "GamePool";
    private const int COPIES_PER_EFFECT = 3;

    // each theme N has the effects "N" + suffix
    private static readonly string[] effectSuffixes = { "_Efx_HighNumber1", "_Efx_HighNumber2", "_Efx_DotExplode1", "_Efx_TileExplode" };

    private static ThemeParticlePooler instance = null;

    public static ThemeParticlePooler Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Empties the pool and fills it with the effects of the given theme.
    /// </summary>
    public void initParticlePool(int themeId)
    {
        DrararioHelper helper = DrararioHelper.Instance;

        helper.clearPool(POOL_NAME);
        for (int i = 0; i < effectSuffixes.Length; i++)
        {
            helper.fillPool(POOL_NAME, themeId + effectSuffixes[i], COPIES_PER_EFFECT, transform);
        }
    }
}
