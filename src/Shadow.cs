/*
 * Each frame keeps this object at its parent's position, shifted right and down by the parent's x
 * scale minus 0.8 and never less than zero; a scale of 1.0 gives a shift of 0.2.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {

    private void Update()
    {
        float offset = transform.parent.localScale.x - 0.8f;
        
        if (offset < 0)
            offset = 0;
        
        transform.position = new Vector3(transform.parent.position.x + offset, transform.parent.position.y - offset, 0.1f);
    }
}
