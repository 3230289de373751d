using UnityEngine;


namespace Prime31
{
	public class IOS_IAP_Events : MonoBehaviour
	{
		public IAP_Manager iapManager;
	}
}
