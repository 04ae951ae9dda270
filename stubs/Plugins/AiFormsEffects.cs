// Local stand-in for the NuGet package AiForms.Effects. The app only imports the namespace, so it
// holds one marker type (named so that it clashes with nothing the importing file uses).
namespace AiForms.Effects
{
    public static class EffectsConfig
    {
        public static void Init()
        {
        }
    }
}
