/*
 * Each frame this copies a reference collider's enabled state onto a mesh collider. Start fills in
 * whichever field was left unassigned: the reference comes from this object or its parent, and the
 * mesh collider comes from this object.
 */
using UnityEngine;

public class AlphaMeshColliderCopyColliderEnabled
: MonoBehaviour
{
		public Collider mReferenceCollider;
		public MeshCollider mMeshCollider;
			
		void Start ()
		{
				// Search order is box, then sphere, then capsule, and the first one found wins.
				if (mReferenceCollider == null) {
						mReferenceCollider = GetComponent <BoxCollider> ();
				}
				if (mReferenceCollider == null) {
						mReferenceCollider = GetComponent <SphereCollider> ();
				}
				if (mReferenceCollider == null) {
						mReferenceCollider = GetComponent <CapsuleCollider> ();
				}
				// The parent is searched only when this object has none of the three.
				if (transform.parent != null) {
						if (mReferenceCollider == null) {
								mReferenceCollider = transform.parent.GetComponent <BoxCollider> ();
						}
						if (mReferenceCollider == null) {
								mReferenceCollider = transform.parent.GetComponent <SphereCollider> ();
						}
						if (mReferenceCollider == null) {
								mReferenceCollider = transform.parent.GetComponent <CapsuleCollider> ();
						}
				}
				if (mMeshCollider == null) {
						mMeshCollider = GetComponent <MeshCollider> ();
				}
		}

		void Update ()
		{
				// While either collider is missing, nothing is copied, so the mesh collider keeps
				// its current state.
				if (mReferenceCollider && mMeshCollider) {
						mMeshCollider.enabled = mReferenceCollider.enabled;
				}
		}
}
