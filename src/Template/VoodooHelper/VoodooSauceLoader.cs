/*
 * Instantiates the configured prefab in Awake, then destroys its own GameObject, leaving only that
 * copy.
 */
using UnityEngine;

namespace Template.VoodooHelper
{
    public class VoodooSauceLoader : MonoBehaviour
    {
        [SerializeField] private GameObject voodooSaucePrefab;


        private void Awake()
        {
            Instantiate(voodooSaucePrefab);
            Destroy(gameObject);
        }
    }
}
