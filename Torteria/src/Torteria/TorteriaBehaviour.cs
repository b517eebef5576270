/*
 * Base component that hides MonoBehaviour's accessors with cached versions: each property fetches
 * its component on first use and returns the stored reference afterwards. Unity's overloaded ==
 * treats a destroyed object as null, so a destroyed cached component is fetched again on next
 * access.
 */
using UnityEngine;

namespace Torteria
{
	public class TorteriaBehaviour : MonoBehaviour
	{
		// for resource caching
		private GameObject cachedGameObject_;
		private Transform cachedTransform_;
		private Animation cachedAnimation_;	
		private Animator cachedAnimator_;
		private Rigidbody cachedRigidbody_;
		private RectTransform cachedRectTransform_;
		private BoxCollider cachedBoxCollider_;
		private BoxCollider[] cachedBoxColliders_;
		
		public new GameObject gameObject
		{
			get
			{
				if (null == cachedGameObject_)
				{
					cachedGameObject_ = base.gameObject;
				}
				return cachedGameObject_;
			}
		}
				
		public new Transform transform
		{
			get
			{
				if (null == cachedTransform_)
				{
				    // Returns null instead of reading base.transform when this component has been
				    // destroyed.
				    if (this == null)  return null;
				    
					cachedTransform_ = base.transform;
				}
				return cachedTransform_;
			}
		}
		
		
		public new Animation animation
		{
			get
			{
				if (null == cachedAnimation_)
				{
					cachedAnimation_ = GetComponent<Animation>();
				}
				return cachedAnimation_;
			}
		}
		
		public new Animator animator
		{
			get
			{
				if (null == cachedAnimator_)
				{
					cachedAnimator_ = GetComponent<Animator>();
				}
				return cachedAnimator_;
			}
		}
		
		public new Rigidbody rigidbody
		{
			get
			{
				if (null == cachedRigidbody_)
				{
					cachedRigidbody_ = GetComponent<Rigidbody>();
					// Reading rigidbody, like rectTransform, adds the component when none exists,
					// so a plain read can change the object.
					if(cachedRigidbody_ == null)
					    cachedRigidbody_ = this.gameObject.AddComponent<Rigidbody>();
				}
				return cachedRigidbody_;
			}
		}
		
		public new RectTransform rectTransform
		{
			get
			{
				if (null == cachedRectTransform_)
				{
					cachedRectTransform_ = GetComponent<RectTransform>();
					if(cachedRectTransform_ == null)
					    cachedRectTransform_ = this.gameObject.AddComponent<RectTransform>();
				}
				return cachedRectTransform_;
			}
		}
		
		public new BoxCollider boxCollider
		{
			get
			{
				if (null == cachedBoxCollider_)
				{
					cachedBoxCollider_ = GetComponent<BoxCollider>();
				}
				return cachedBoxCollider_;
			}
		}
		
		public new BoxCollider[] boxColliders
		{
			get
			{
				// The array is a plain C# reference checked against null, so it is fetched once
				// and colliders added or removed later are not reflected.
				if(cachedBoxColliders_ == null)
					cachedBoxColliders_ = GetComponents<BoxCollider>();

				return cachedBoxColliders_;
			}
		}	
	}
}
