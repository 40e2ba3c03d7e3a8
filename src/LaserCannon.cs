/*
 * A laser cannon that adds nothing to Cannon and uses all of its behaviour.
 */
using UnityEngine;

public class LaserCannon : Cannon {
}
