/*
 * Reuses Displace's keyword toggling unchanged under its own component type.
 */
using UnityEngine;

[RequireComponent(typeof(WaterBase))]
public class GerstnerDisplace : Displace {
}
