using UnityEngine;
using UnityEngine.SceneManagement;

public class iOSButton : MonoBehaviour {
 
	void Start () {
		#if UNITY_IOS
			gameObject.SetActive(true);
		#else
			gameObject.SetActive(false);
		#endif
	}
}
