/*
 * Adds nothing to ImageTargetAbstractBehaviour; it only gives the base class a concrete component
 * type.
 */
using UnityEngine;

public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
{
}
