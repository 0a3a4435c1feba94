/*
 * Lets a caller destroy this component's GameObject through destroyThis.
 */
using UnityEngine;

public class FoodEffectDestroy : MonoBehaviour
{
	public void destroyThis(){
		Destroy( gameObject );
	}
}
