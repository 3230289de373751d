using UnityEngine;


#if UNITY_IPHONE || UNITY_ANDROID
using Prime31;
#endif

public class IOS_IAP_Manager : MonoBehaviour {
	
}
