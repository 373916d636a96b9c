/*
 * Adds nothing to CylinderTargetAbstractBehaviour; it only gives the base class a concrete
 * component type.
 */
using UnityEngine;

public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
{
}
