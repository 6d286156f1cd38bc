// Stand-in for the Voodoo Sauce SDK: its settings asset (loaded by name from Resources).
using UnityEngine;

namespace Voodoo.Sauce.Internal
{
    public class VoodooSettings : ScriptableObject
    {
        public string NoAdsBundleId;
    }
}
