/*
 * Moves this object up by speed units per second and destroys it once its y reaches stopYPos.
 */
using UnityEngine;

public class scrollLineHandler : MonoBehaviour {

    public float speed;
    public float stopYPos;

    void Update () {
		transform.position = new Vector3(transform.position.x, transform.position.y+speed*Time.deltaTime, transform.position.z);
        if (transform.position.y >= stopYPos)
        {
            Destroy(this.gameObject);
        }
	}

}
