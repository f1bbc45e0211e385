/*
 * Each enable tweens the object's x to zero over two seconds with an elastic ease-out.
 */
using UnityEngine;

public class ElasticMove : MonoBehaviour {

    void OnEnable() {
        LeanTween.moveX(gameObject, 0, 2).setEase(LeanTweenType.easeOutElastic);    
    }
}
