/*
 * Unity component holding one public, serialized Sprite field for other code to read.
 */
using UnityEngine;
using UnityEngine.UI;


namespace DallaVo.Ui
{
    public class SpriteReference:MonoBehaviour
    {
        public Sprite sprite;
    }
}
