/*
 * Adds nothing to CloudRecoAbstractBehaviour; it only gives the base class a concrete component
 * type.
 */
using UnityEngine;

public class CloudRecoBehaviour : CloudRecoAbstractBehaviour
{
}
