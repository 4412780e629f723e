/*
 * Empty component that also runs in edit mode, with no members.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AlphaMeshColliderRegistry
: MonoBehaviour
{
}
