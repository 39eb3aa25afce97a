/*
 * Trigger zone for cars. If CarManager reports an accident, an entering car halts. Otherwise the
 * car's parent is moved relative to the zone's first child and turned to face that child's forward
 * direction.
 */
using UnityEngine;

public class ReciclingCube : MonoBehaviour 
{

	void OnCollisionEnter (Collision collision) 
    {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if(other.transform.CompareTag("Car"))
        {
            Car car = other.transform.parent.GetComponent<Car>();
            if (CarManager.AccidentAwared())
            {
                car.Halt();
            }
            else
            {
                Transform pos = this.transform.GetChild(0);
                Vector3 distance = car.FrontOffset - other.transform.position;
                // Only the horizontal offset is kept, so the parent's height comes from the
                // child's position alone.
                distance.y = 0;
                other.transform.parent.position = pos.transform.position - distance;
                other.transform.parent.forward = pos.transform.forward;
            }
        }
    }
}
