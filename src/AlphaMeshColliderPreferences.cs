/*
 * Plain class with no members, and not a component.
 */
using UnityEngine;

public class AlphaMeshColliderPreferences
{

}
