// Stand-in for the Voodoo Sauce SDK: the premium (no-ads) switch.
namespace Voodoo.Sauce.Internal.IAP
{
    public static class VoodooPremium
    {
        internal static bool Enabled;

        public static void EnablePremium()
        {
            Enabled = true;
        }
    }
}
