/*
 * Holds button data set in the inspector: two numbers, an icon, and the on and off sprites; it has
 * no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZalvaFen.Hud
{
    public class StartupContentButton : MonoBehaviour
    {
       public int age;
       public int index;
       public Image icon;

       public Sprite onSprite;
       public Sprite offSprite;
    }
}
