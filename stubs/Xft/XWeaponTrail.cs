// Stand-in for the Xft weapon trail renderer (Xft.XWeaponTrail). When its behaviour starts it makes
// the trail's mesh object, named "_XWeaponTrailMesh: " and its object's name, as the renderer does;
// nothing is drawn.
using UnityEngine;

namespace Xft
{
    public class XWeaponTrail : MonoBehaviour
    {
        void Start()
        {
            new GameObject("_XWeaponTrailMesh: " + name);
        }
    }
}
