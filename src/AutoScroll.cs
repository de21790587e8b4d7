/*
 * Starts a UI scrollbar at the top (value 1) and lowers it by ScrollSpeed per second while mouse
 * button 0 is not held, wrapping back to the top once the value reaches 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoScroll : MonoBehaviour
{
	public GameObject ScrollBarGameObject;
	public float ScrollSpeed = 0.1f;
	private Scrollbar SB;
	
	void Start()
	{
		if (ScrollBarGameObject) {
			SB = ScrollBarGameObject.GetComponent <Scrollbar> ();
			if (SB) {
				SB.value = 1;
			}
		}
	}

	void Update()
	{
		if (!Input.GetMouseButton (0) && SB) {
			SB.value -= ScrollSpeed * Time.deltaTime;
			if (SB.value <= 0) {
				SB.value = 1;
			}
		}
	}
}
