/*
 * Empty component that appears in the component menu and runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu ("2D ColliderGen/Add AlphaMeshCollider")]
public class AlphaMeshCollider
: MonoBehaviour
{
}
