/*
 * Element subclass with an empty Awake and no other behaviour.
 */
using UnityEngine;

public class Item040 : Element {

	void Awake(){
	}

}
