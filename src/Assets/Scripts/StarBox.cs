/*
 * Shows the first count star objects and hides the rest. For example, a count of 3 with five stars
 * shows three.
 */
using System;
using UnityEngine;

public class StarBox : MonoBehaviour {
	
	public Transform[] Stars;

	// Action //////////////////////////////////////////////////////////////////
	public void SetStars(int count)
	{
		for (int i = 0; i < Stars.Length;i++)
		{
			Stars[i].gameObject.SetActive(i < count);
		}
	}
}
