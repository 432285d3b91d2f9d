/*
 * Plain holder for one scheduled message: the target object, the message name and the timer value.
 */
using UnityEngine;

public class PendingTimer {

	  public GameObject listener ;
       public string messageString ;
       public float timer ;

       public PendingTimer(GameObject l, string m, float t)
       {
           listener = l;
           messageString = m;
           timer = t;
       }

}
