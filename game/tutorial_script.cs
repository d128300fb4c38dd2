/*
 * Attached behaviour whose Start and Update methods do nothing.
 */
using UnityEngine;

public class tutorial_script : MonoBehaviour 
{
   void Start () 
	{	
	}
	
  void Update () 
  {	
  }
}
