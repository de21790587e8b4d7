/*
 * An empty component: attaching it adds no data or behaviour to a GameObject.
 */
using UnityEngine;

public class SideHitProhibited : MonoBehaviour {

}
