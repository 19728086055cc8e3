// Stand-in for the full-screen ad network: an ad loads at once, and a show prints one line.
namespace Ads
{
    public class FullScreenAd
    {
        readonly UnityEngine.GameObject owner;
        bool loaded;

        public FullScreenAd(UnityEngine.GameObject owner) { this.owner = owner; }
        public void Load() { loaded = true; }

        public void Show()
        {
            if (!loaded) return;
            System.Console.WriteLine("Ad: full-screen ad shown, loaded by " + owner.name);
            loaded = false;
        }
    }
}
