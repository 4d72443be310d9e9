// Stand-in namespaces for libraries the game imports but does not use (DOTween, SimpleJSON, the
// promotion and ad-id plugins, the audio system). Each namespace holds one empty placeholder type
// only so that `using` compiles from another assembly.
namespace DG.Tweening
{
    public static class DOTweenPlaceholder
    {
    }
}

namespace SimpleJSON
{
    public static class SimpleJSONPlaceholder
    {
    }
}

namespace ALSPromotion
{
    public static class ALSPromotionPlaceholder
    {
    }
}

namespace ADS_AD_ID
{
    public static class AdsAdIdPlaceholder
    {
    }
}

namespace AdvanceAudioSys
{
    public static class AdvanceAudioSysPlaceholder
    {
    }
}
